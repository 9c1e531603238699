/*
 * Holds a single WydConfig instance in one settable property and has no logic.
 */
namespace FentaLor.Model
{
	public class ConfigModel
	{
		public WydConfig Config { get; set; }
	}
}
