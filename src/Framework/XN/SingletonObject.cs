using UnityEngine;

namespace XN
{
    // The PrimaryFramework name of the same singleton: one instance per T.
    public class SingletonObject<T> : global::SingletonObject<T> where T : MonoBehaviour
    {
    }
}
