/*
 * Captures every Unity log line as "type: text" and steps frames to check a
 * SampleDependencyConsumer. The consumer should report its interface dependency at once, report
 * the SampleDependencyProvider only after that component is added to an object that already
 * exists, and never find the unsatisfied dependency. Disabling the provider and deactivating the
 * interface provider's object must then empty both lookups.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DependencyRegistryTests
{
	[Fact]
	public void ConsumerFindsProvidersByInterfaceAndTypeAndWaitsForTheLateOne()
	{
		List<string> logs = new List<string>();
		Application.RegisterLogCallback((text, stack, type) => logs.Add(type + ": " + text));
		GameObject interfaceProvider = new GameObject("interface provider", typeof(SampleDependencyInterfaceProvider));
		GameObject consumer = new GameObject("consumer", typeof(SampleDependencyConsumer));
		GameObject provider = new GameObject("provider");
		try
		{
			Engine.RunFrames(3);
			Assert.Contains("Log: We got back a valid ISampleDependency!", logs);
			Assert.DoesNotContain(logs, l => l.Contains("SampleDependencyProvider!"));

			provider.AddComponent<SampleDependencyProvider>();
			Engine.RunFrames(2);
			Assert.Contains("Log: We got back a valid SampleDependencyProvider!", logs);
			Assert.Contains("Log: Correctly did not find our ISampleUnsatisfiedDependency.", logs);
			Assert.DoesNotContain(logs, l => l.StartsWith("Error") && l.Contains("Dependency"));

			// Providers are found only while enabled.
			provider.GetComponent<SampleDependencyProvider>().enabled = false;
			interfaceProvider.SetActive(false);
			Assert.Null(SampleDependencyProvider.instance);
			Assert.Null(DependencyRegistry.Find<ISampleDependency>());
		}
		finally
		{
			// Passing null clears the callback, so later tests stop appending to this test's list.
			Application.RegisterLogCallback(null);
			Object.DestroyImmediate(interfaceProvider);
			Object.DestroyImmediate(consumer);
			Object.DestroyImmediate(provider);
		}
	}
}
