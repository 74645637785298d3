// Stand-in for Beebyte.Obfuscator: the attribute that marks a name to keep; nothing is renamed here.
using System;

namespace Beebyte.Obfuscator
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class SkipRename : Attribute
	{
	}
}
