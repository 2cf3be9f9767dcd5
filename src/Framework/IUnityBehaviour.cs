// The Unity messages a behaviour answers.
public interface IUnityBehaviour
{
    void Awake();
    void OnDestroy();
    void Start();
    void Update();
    void LateUpdate();
    void OnEnable();
    void OnDisable();
}

// The application messages a system object answers.
public interface IUnitySystem
{
}
