/*
 * An empty class: MaterialManager declares no fields, methods or behaviour.
 */
namespace GUI3DManager
{
	public class MaterialManager
	{
	}
}
