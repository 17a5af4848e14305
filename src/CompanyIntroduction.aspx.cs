/*
 * Declares an empty class About with only a parameterless constructor.
 */
namespace 人力资源管理
{
	public class About 
	{
		 public About()
		 {

		 }
	}
}
