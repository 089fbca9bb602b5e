using UnityEngine;
using System.Collections;

public class SampleDependencyConsumer : MonoBehaviour
{
    /// <summary>
    /// Runs as a coroutine so it can wait frames for the provider.
    /// </summary>
    protected IEnumerator Start()
    {
        // Search for the object by interface type.
        {
            // Runs on the first frame, so it finds a provider only if one was already enabled.
            ISampleDependency dependency = DependencyRegistry.Find<ISampleDependency>();
            if (dependency != null)
            {
                Debug.Log("We got back a valid ISampleDependency!");
            }
            else
            {
                Debug.LogError("Could not find our ISampleDependency.");
            }
        }

        // Wait for our provider to enable before searching for it.
        while (SampleDependencyProvider.instance == null) yield return 0;

        // Search for the concrete version as well
        {
            // instance queries the registry on every read.
            SampleDependencyProvider dependency = SampleDependencyProvider.instance;
            if (dependency != null)
            {
                Debug.Log("We got back a valid SampleDependencyProvider!");
            }
            else
            {
                Debug.LogError("Could not find our SampleDependencyProvider.");
            }
        }

        // Search for something that doesn't exist
        {
            // Expected to be null. A result here is logged as an error.
            ISampleUnsatisfiedDependency dependency = DependencyRegistry.Find<ISampleUnsatisfiedDependency>();
            if (dependency != null)
            {
                Debug.LogError("We got back a valid ISampleUnsatisfiedDependency?");
            }
            else
            {
                Debug.Log("Correctly did not find our ISampleUnsatisfiedDependency.");
            }
        }

    }
}
