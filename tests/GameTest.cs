using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh game on a fresh save folder, started as the player starts it.
public abstract class GameTest : System.IDisposable
{
    /// <summary>
    /// Each test gets its own temp folder, so no save carries over between tests.
    /// </summary>
    protected readonly string vSave = Path.Combine(Path.GetTempPath(), "dighero-test-" + System.Guid.NewGuid().ToString("N"));
    protected Host vHost;

    protected GameTest()
    {
        Engine.rethrow = true;
        // A fixed seed makes every random draw repeat from run to run.
        UnityEngine.Random.InitState(7);
        vHost = new Host(vSave);
    }

    public virtual void Dispose()
    {
        // A test may already have quit the host, for example through the back key.
        if (vHost.isQuit == false) { vHost.quit(); }
        Engine.Reset();
        if (Directory.Exists(vSave)) { Directory.Delete(vSave, true); }
    }

    // from the start to the lobby, past the Play Games prompt
    protected void toLobby()
    {
        vHost.execute("wait 5");
        vHost.execute("tap E_YesOrNoBox pressedNo");
        vHost.execute("wait 3");
    }

    // a new run of the game on the same save folder
    protected void restart()
    {
        vHost.quit();
        vHost = new Host(vSave);
    }

    protected static T find<T>() where T : Component
    {
        // Returns the first match in live-object order, or null when nothing has T.
        foreach (GameObject kObject in Engine.liveObjects)
        {
            T kComponent = kObject.GetComponent<T>();
            if (kComponent != null) { return kComponent; }
        }
        return null;
    }

    protected static T data<T>(define.GameDataType _type) where T : GameData
    {
        return SingletonObject<GameDataMgr>.instance.getGameData<T>(_type);
    }

    protected static SaveInfomation save { get { return data<SaveInfomation>(define.GameDataType.SaveInfomation); } }
}
