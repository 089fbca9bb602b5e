/*
 * Registers with DependencyRegistry while enabled, so lookups by ISampleDependency can find it.
 */
using UnityEngine;

public class SampleDependencyInterfaceProvider : MonoBehaviour, ISampleDependency
{
    void OnEnable()
    {
        DependencyRegistry.Add(this);
    }

    void OnDisable()
    {
        DependencyRegistry.Remove(this);
    }
}
