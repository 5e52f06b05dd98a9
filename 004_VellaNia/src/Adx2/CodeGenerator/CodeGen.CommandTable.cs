/*
 * Turns a command list into a command binary, stores it in a command table list and returns its
 * position there as a ushort. In evaluation builds, identical binaries are stored once, keyed by a
 * hash-derived Guid, so the dictionary and the list must always be updated together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;
using VellaNia.BrireRen.Utilities;

namespace VellaNia.Adx2.CodeGenerator {
	/***********************/
	/* CodeGenクラスの処理 */
	/***********************/
	public partial class CodeGen {
		ushort MakeCommandTable (List <AcTomCommand> commands, ArrayList commandList, HybridDictionary commandHash) {
			byte [] buf = MakeCommandBinary (commands);
			if (buf != null) {
				if (this.type == enumCodeGenType.evaluation) {
					AcCdgnCommandTable newCommandTable = new AcCdgnCommandTable ();
					newCommandTable.Command = buf;
					byte [] md = FileUtility.GetMd5Bytes (buf);
					Guid gd = new Guid (md);
					if (commandHash.Contains (gd)) {
						return (ushort)commandList.IndexOf (commandHash [gd]);
					} else {
						commandHash.Add (gd, newCommandTable);
						commandList.Add (newCommandTable);
						return (ushort)commandList.IndexOf (newCommandTable);
					}
				} else {
					var table = new AcCdgnCommandTable ();
					table.Command = buf;
					commandList.Add (table);
					return (ushort)commandList.IndexOf (table);
				}
			} else {
				// A null binary yields 0xffff and adds nothing to either collection.
				return 0xffff;
			}
		}
	}
}
