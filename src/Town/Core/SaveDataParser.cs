/*
 * Base for one upgrade step, which rewrites save text and returns the new text.
 */
namespace DRATEREX.Town.Core {
	
	public abstract class SaveDataParser {
		public abstract string Parse(string source);
	}
}
