using UnityEngine;

namespace XN
{
    // The same singleton under the XN namespace: one instance per T.
    public class SingletonObject<T> : global::SingletonObject<T> where T : MonoBehaviour
    {
    }
}
