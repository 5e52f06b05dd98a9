/*
 * Holds one Command row whose only column is a byte array, which stays null until a caller sets
 * it.
 */
using VellaNia.BrireRen.Utilities;
using static VellaNia.BrireRen.Utilities.Cbn;

namespace VellaNia.Adx2.CodeGenerator
{
	[AcCdgnTable(new[] { "Command" })]
	public class AcCdgnCommandTable {
		byte[] command;

		[CbnIndex(0)]
		public byte[] Command { get { return command; } set { command = value; } }
	}
}
