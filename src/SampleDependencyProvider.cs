/*
 * Registered in DependencyRegistry while enabled. instance asks the registry on every access
 * instead of caching the result.
 */
using UnityEngine;

public class SampleDependencyProvider : MonoBehaviour
{
    void OnEnable()
    {
        DependencyRegistry.Add(this);
    }

    void OnDisable()
    {
        DependencyRegistry.Remove(this);
    }

    public static SampleDependencyProvider instance { get { return DependencyRegistry.Find<SampleDependencyProvider>(); } }
}
