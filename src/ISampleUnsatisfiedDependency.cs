/// <summary>
/// Nothing implements this: SampleDependencyConsumer checks that looking it up finds nothing.
/// </summary>
public interface ISampleUnsatisfiedDependency
{
}
