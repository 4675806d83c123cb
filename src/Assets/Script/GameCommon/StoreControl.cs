/// <summary>
/// Empty class holding no state; its only member is a parameterless constructor.
/// </summary>
public class StoreControl 
{
	public StoreControl ()
	{
	}
}
