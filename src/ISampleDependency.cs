/// <summary>
/// What SampleDependencyInterfaceProvider offers through DependencyRegistry.
/// </summary>
public interface ISampleDependency
{
}
