// Stand-in for the EasyTouch input lookup: finds a joystick of the scene by its object's name.
using UnityEngine;

public static class ETCInput
{
    public static ETCJoystick GetControlJoystick(string name)
    {
        foreach (GameObject go in Engine.SceneObjects)
        {
            if (go != null && go.name == name)
            {
                ETCJoystick joystick = go.GetComponent<ETCJoystick>();
                if (joystick != null)
                {
                    return joystick;
                }
            }
        }
        return null;
    }
}
