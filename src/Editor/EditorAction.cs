/*
 * Describes a named action for an entity type, with a file path or URL and arguments, exported
 * through MEF as a Minimal.
 */
using Telrovik.DataModels.Base;

using System.ComponentModel.Composition;

namespace Telrovik.DataModels.Editor
{
	[Export(typeof(Minimal))]
	public class EditorAction : Minimal
	{
		public string Name { get; set; }

		public string EntityType { get; set; }

		public string FilePathOrUrl { get; set; }

		public string Arguments { get; set; }
	}
}
