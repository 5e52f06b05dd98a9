using System;
using System.Collections.Generic;

namespace VellaNia.DradaVan
{
	/// <summary>
	/// One option of the command line: "-name=value" or a bare "-name".
	/// </summary>
	public class ArgsCmdInfo
	{
		private string command = string.Empty;
		private string paramString = string.Empty;

		/// <summary>
		/// The option name without the leading '-'.
		/// </summary>
		public string Command
		{
			get { return command; }
			set { command = value; }
		}

		/// <summary>
		/// The text after '='; empty for a bare option.
		/// </summary>
		public string ParamString
		{
			get { return paramString; }
			set { paramString = value; }
		}

		/// <summary>
		/// ParamString as an int; 0 when it is not a number.
		/// </summary>
		public int ParamValue
		{
			get
			{
				int value;
				return int.TryParse(paramString, out value) ? value : 0;
			}
		}

		/// <summary>
		/// ParamString as a long; 0 when it is not a number.
		/// </summary>
		public long ParamInt64Value
		{
			get
			{
				long value;
				return long.TryParse(paramString, out value) ? value : 0;
			}
		}
	}

	/// <summary>
	/// Splits command-line arguments into positional file names and options.
	/// </summary>
	public class CAnalyCmdArgs
	{
		private List<string> filename = new List<string>();
		private List<ArgsCmdInfo> command = new List<ArgsCmdInfo>();

		/// <summary>
		/// Positional arguments in order; an empty argument ("") is kept in its place.
		/// </summary>
		public List<string> Filename
		{
			get { return filename; }
		}

		/// <summary>
		/// Options in order.
		/// </summary>
		public List<ArgsCmdInfo> Command
		{
			get { return command; }
		}

		public void AnalizeCmdArgs(string[] args)
		{
			filename.Clear();
			command.Clear();
			foreach (string arg in args)
			{
				if (arg.Length > 1 && arg[0] == '-')
				{
					ArgsCmdInfo info = new ArgsCmdInfo();
					int separator = arg.IndexOf('=');
					if (separator < 0)
					{
						info.Command = arg.Substring(1);
					}
					else
					{
						info.Command = arg.Substring(1, separator - 1);
						info.ParamString = arg.Substring(separator + 1);
					}
					command.Add(info);
				}
				else
				{
					filename.Add(arg);
				}
			}
		}

		/// <summary>
		/// The first option with this name, or null when it is absent.
		/// </summary>
		public ArgsCmdInfo GetMatchArgs(string name)
		{
			return command.Find(info => string.Equals(info.Command, name));
		}
	}
}
