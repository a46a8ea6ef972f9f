/*
 * Drives GameDataManager and PoolControl directly, with no host process. The class shares the
 * PlayerPrefs collection with SettingsTests, so xUnit runs them one at a time while each points
 * the static PlayerPrefs.FilePath at its own fresh temporary file.
 */
using UnityEngine;

/// <summary>Classes without a scene, tested in-process.</summary>
[Collection("PlayerPrefs")]
public class RulesTests
{
    [Fact]
    public void GameDataManagerKeepsArraysAndReadsAMissingOneAsOneEmptyElement()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        // An unset key reads as one element, an empty string for strings and 0 for ints, not as an
        // empty array.
        Assert.Equal(new[] { "" }, GameDataManager.GetStringArray("TaskIDData"));
        Assert.Equal(new[] { 0 }, GameDataManager.GetIntArray("TaskTargetData"));
        GameDataManager.SetIntArray("TaskTargetData", new[] { 3, 0, 999999 });
        GameDataManager.SetStringArray("TaskIDData", new[] { "4", "0", "7" });
        PlayerPrefs.Save();
        // Assigning the path again sits between the save and the reads, so the asserts below see
        // what went through the file.
        PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        Assert.Equal(new[] { 3, 0, 999999 }, GameDataManager.GetIntArray("TaskTargetData"));
        // PlayeData.GetTaskIDData reads the same key the string array was written under.
        Assert.Equal(new[] { "4", "0", "7" }, PlayeData.GetTaskIDData());
    }

    /// <summary>
    /// Counts the IControl calls the pool makes, one per Spawn or UnSpawn.
    /// </summary>
    private class Counter : MonoBehaviour, IControl
    {
        public int Spawns;
        public int UnSpawns;

        public void Spawn()
        {
            Spawns++;
        }

        public void UnSpawn()
        {
            UnSpawns++;
        }
    }

    [Fact]
    public void PoolControlHandsBackReturnedObjectsAndSkipsDestroyedOnes()
    {
        // A fresh path per run keeps this prefab's pool apart from any earlier registration.
        string path = "Test/" + Guid.NewGuid();
        Resources.Register(path, () =>
        {
            GameObject prefab = new GameObject("Pooled");
            prefab.AddComponent<Counter>();
            return prefab;
        });
        Transform at = new GameObject("At").transform;
        at.position = new Vector3(1, 2, 3);

        GameObject first = PoolControl.Instance.Spawn(path, at);
        Assert.Equal(new Vector3(1, 2, 3), first.transform.position);
        Assert.Equal(1, first.GetComponent<Counter>().Spawns);
        PoolControl.Instance.UnSpawn(first);
        Assert.False(first.activeSelf);
        Assert.Equal(1, first.GetComponent<Counter>().UnSpawns);

        Assert.Same(first, PoolControl.Instance.Spawn(path, at));
        Assert.Equal(2, first.GetComponent<Counter>().Spawns);
        PoolControl.Instance.UnSpawn(first);
        // An object destroyed while parked in the pool must be skipped, so the next Spawn builds a
        // new, active one.
        UnityEngine.Object.DestroyImmediate(first);
        GameObject second = PoolControl.Instance.Spawn(path, at);
        Assert.NotSame(first, second);
        Assert.True(second.activeSelf);
    }
}
