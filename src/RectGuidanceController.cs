/*
 * Tutorial mask. It chooses a highlight target by the PlayeData guide stage and writes the
 * target's canvas-space center and half sizes into the Image material as _Center, _SliderX and
 * _SliderY. Update then shrinks the hole from canvas size down to the target with SmoothDamp. As
 * an ICanvasRaycastFilter, the image blocks clicks everywhere except inside the target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
/// <summary>
/// 引导界面管理
/// </summary>
public class RectGuidanceController : MonoBehaviour, ICanvasRaycastFilter
{
    public RectTransform target;
    public RectTransform[] target_1;
    private Vector4 _center;
    private float _targetOffsetX;
    private float _targetOffsetY;
    private Material _material;
    private float _shrinkTime = 0.1f;
    private float _currentOffsetX;
    private float _currentOffsetY;

    private float _shrinkVelocityX;
    private float _shrinkVelocityY;
    private Vector3[] _corners = new Vector3[4];
    private Canvas canvas;
    public GameObject TipsTxt;
    public Transform EffeectPos;
    private void OnEnable()
    {
        TipsTxt.SetActive(false);
        EffeectPos.gameObject.SetActive(true);
        // Stages 0 to 4 pick target_1[0] to [3], so the array needs four entries; stages 3 and 4
        // share the last one. Stages 0, 3 and 4 place the effect 150 units right of the target.
        // Any other stage leaves the previous target.
        if (PlayeData.GetNoviceGuide() == 0)
        {
            SetTarget(target_1[0]);
            EffeectPos.position = target_1[0].position;
            EffeectPos.position = new Vector3(EffeectPos.position.x+150, EffeectPos.position.y, EffeectPos.position.z);
        }
        else if (PlayeData.GetNoviceGuide() == 1)
        {
            SetTarget(target_1[1]);
            EffeectPos.position = target_1[1].position;
        }
        else if (PlayeData.GetNoviceGuide() == 2)
        {
            SetTarget(target_1[2]);
            EffeectPos.position = target_1[2].position;
        }
        else if (PlayeData.GetNoviceGuide() == 3|| PlayeData.GetNoviceGuide() == 4)
        {
            TipsTxt.SetActive(true);
            SetTarget(target_1[3]);
            EffeectPos.position = new Vector3(target_1[3].position.x+150, target_1[3].position.y, target_1[3].position.z);
        }
    }
    void Start()
    {


    }

    public void OnAddTeammate()
    {
        UIMainPanel._instance.OnAddTeammate();
        gameObject.SetActive(false);
    }

    private Vector2 WorldToCanvasPos(Canvas canvas, Vector3 world)
    {
        Vector2 canvasPos;
        // The world point is passed as a screen point. This matches on a Screen Space Overlay
        // canvas, where UI world positions are pixels and a null camera is expected.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, world, canvas.GetComponent<Camera>(), out canvasPos);
        return canvasPos;
    }
    public void SetTarget(RectTransform target)
    {
        this.target = target;
        RefreshMask();
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (target == null)
        {
            return true;
        }
        // Returning false inside the target lets that click through the mask to the control below;
        // true elsewhere blocks it.
        return !RectTransformUtility.RectangleContainsScreenPoint(target, sp, eventCamera);
    }

    private void RefreshMask()
    {
        // Needs an object tagged UICanvas; if none exists, GetComponent is called on null and
        // throws.
        canvas = GameObject.FindGameObjectWithTag("UICanvas").GetComponent<Canvas>();
        target.GetWorldCorners(_corners);
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so 0→3 is the
        // width and 0→1 the height. E.g. a 200 × 100 target gives offsets 100 and 50.
        _targetOffsetX = Vector2.Distance(WorldToCanvasPos(canvas, _corners[0]), WorldToCanvasPos(canvas, _corners[3])) / 2;
        _targetOffsetY = Vector2.Distance(WorldToCanvasPos(canvas, _corners[0]), WorldToCanvasPos(canvas, _corners[1])) / 2;

        float targetCenterWorldPosX = _corners[0].x + (_corners[3].x - _corners[0].x) / 2;
        float targetCenterWorldPosY = _corners[0].y + (_corners[1].y - _corners[0].y) / 2;
        Vector3 targetCenter = new Vector3(targetCenterWorldPosX, targetCenterWorldPosY, 0);
        Vector2 targetCenterCanvasPos = WorldToCanvasPos(canvas, targetCenter);
        _center = new Vector4(targetCenterCanvasPos.x, targetCenterCanvasPos.y, 0, 0);
        _material = GetComponent<Image>().material;
        _material.SetVector("_Center", _center);

        RectTransform canvasRect = canvas.transform as RectTransform;
        if (canvasRect != null)
        {
            canvasRect.GetWorldCorners(_corners);
            // The starting hole reaches the farthest canvas corner: corners 0 and 2 set X, 1 and 3
            // set Y. Mathf.Max keeps any larger value already present.
            for (int i = 0; i < _corners.Length; i++)
            {
                if (i % 2 == 0)
                {
                    _currentOffsetX = Mathf.Max(Vector3.Distance(WorldToCanvasPos(canvas, _corners[i]), targetCenterCanvasPos), _currentOffsetX);
                }
                else
                {
                    _currentOffsetY = Mathf.Max(Vector3.Distance(WorldToCanvasPos(canvas, _corners[i]), targetCenterCanvasPos), _currentOffsetY);
                }
            }
        }

        _material.SetFloat("_SliderX", _currentOffsetX);
        _material.SetFloat("_SliderY", _currentOffsetY);
    }

    private void Update()
    {
        // Eases over about 0.1 s; the material is written only when the value actually changes.
        float smoothX = Mathf.SmoothDamp(_currentOffsetX, _targetOffsetX, ref _shrinkVelocityX, _shrinkTime);
        float smoothY = Mathf.SmoothDamp(_currentOffsetY, _targetOffsetY, ref _shrinkVelocityY, _shrinkTime);
        if (!Mathf.Approximately(smoothX, _currentOffsetX))
        {
            _currentOffsetX = smoothX;
            _material.SetFloat("_SliderX", _currentOffsetX);
        }
        if (!Mathf.Approximately(smoothY, _currentOffsetY))
        {
            _currentOffsetY = smoothY;
            _material.SetFloat("_SliderY", _currentOffsetY);
        }
    }
}
