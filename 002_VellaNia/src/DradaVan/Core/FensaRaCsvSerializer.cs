/*
 * Writes a project with its sound banks and sound sources to a Shift_JIS CSV file, and reads such
 * a file back into objects registered under a parent. Each section is a start tag line "<X>",
 * where X is the name from the class's FensaRaCsvSerializeAttribute, then a header line of tagged
 * column names, one value line per object and an end tag "</X>". Serialize writes the project's
 * end tag last, so the bank and source sections sit inside the project section. DeSerialize reads
 * line by line, switches mode on tag lines, keeps the latest header and builds one object per
 * value line from the type named in its OrcaType column. The nested CsvSerializer class holds the
 * tag building, reflection-based writing and instance creation that both directions share.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using VellaNia.BrireRen.Utilities;
using System.Windows.Forms;

namespace VellaNia.DradaVan.Core
{
	using System.Collections.Generic;
	using VellaNia.DradaVan.Objects;
	using VellaNia.BrireRen.Core;

	public class FensaRaCsvSerializer
	{
		/// <summary>
		/// The same code page is used by Serialize and DeSerialize, so both sides agree on how
		/// bytes map to text.
		/// </summary>
		public const string EncodingCodePageName = "Shift_JIS";
		public const string SeparatedCharctor = ",";

		public void Serialize(string outPath, FensaRaProject serializeObject)
		{
			try
			{
				// Passing false for append replaces any existing file at outPath instead of adding
				// to it.
				using (var sw = new StreamWriter(outPath, /* file append*/false, Encoding.GetEncoding(EncodingCodePageName)))
				{
					// Writes the project's start tag, header and single value line; its end tag is
					// deferred until after the nested sections.
					this.WriteProject(serializeObject, sw);

					sw.WriteLine(string.Empty);

					FensaRaSoundBankFolder soundBankFolder = serializeObject.SoundBankFolder;
					this.WriteSoundBanks(soundBankFolder.SoundBanks, sw);

					sw.WriteLine(string.Empty);

					FensaRaSoundSourceFolder orcaFolder = serializeObject.SoundSourceFolder;
					List<FensaRaSoundSource> soundSources = new List<FensaRaSoundSource>();
					// The foreach casts every child to FensaRaSoundSource, so a child of another
					// type throws and lands in the catch below.
					foreach (FensaRaSoundSource src in orcaFolder.ChildOrcaObjects)
					{
						soundSources.Add(src);
					}
					this.WriteSoundSources(soundSources.ToArray(), sw);

					{
						// Writing the project end tag only here places the bank and source
						// sections between the project's start and end tags.
						var attr = FensaRaCsvSerializeAttribute.GetAttribute(typeof(FensaRaProject));
						{
							var text = CsvSerializer.MakeEndTag(new[] { attr.Name }, SeparatedCharctor);
							sw.WriteLine(text);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure is shown in a message box and not rethrown; the writer has already
				// been disposed, so whatever was written so far stays in the file.
				MessageBox.Show(ex.ToString());
			}
		}

		/// <summary>
		/// Writes the header line; Tags {"Name","OrcaType"} gives "&lt;Name&gt;,&lt;OrcaType&gt;",
		/// which DeSerialize later strips back to the column names.
		/// </summary>
		private void WriteTags(FensaRaCsvSerializeAttribute attr, StreamWriter sw)
		{
			string line = CsvSerializer.MakeTag(attr.Tags, SeparatedCharctor);
			sw.WriteLine(line);
		}

		private void WriteProject(FensaRaProject proj, StreamWriter sw)
		{
			var projectAtter = FensaRaCsvSerializeAttribute.GetAttribute(proj.GetType());

			string line = CsvSerializer.MakeTag(new[] { projectAtter.Name }, SeparatedCharctor);
			sw.WriteLine(line);

			this.WriteTags(projectAtter, sw);

			// One value line whose fields follow the order of Tags, matching the header just
			// written.
			line = CsvSerializer.Serialize(proj, projectAtter.Tags, SeparatedCharctor) as string;
			sw.WriteLine(line);
		}

		private void WriteSoundBanks(FensaRaSoundBank[] banks, StreamWriter sw)
		{
			var bankAttr = FensaRaCsvSerializeAttribute.GetAttribute(typeof(FensaRaSoundBank));

			string line = CsvSerializer.MakeTag(new[] { bankAttr.Name }, SeparatedCharctor);
			sw.WriteLine(line);

			this.WriteTags(bankAttr, sw);

			// An empty banks array still produces the start tag, header and end tag, with no value
			// lines between them.
			foreach (FensaRaSoundBank bank in banks)
			{
				line = CsvSerializer.Serialize(bank, bankAttr.Tags, SeparatedCharctor) as string;
				sw.WriteLine(line);
			}

			{
				var text = CsvSerializer.MakeEndTag(new[] { bankAttr.Name }, SeparatedCharctor);
				sw.WriteLine(text);
			}
		}

		private void WriteSoundSources(FensaRaSoundSource[] srcs, StreamWriter sw)
		{
			var srcAttr = FensaRaCsvSerializeAttribute.GetAttribute(typeof(FensaRaSoundSource));

			string line = CsvSerializer.MakeTag(new[] { srcAttr.Name }, SeparatedCharctor);
			sw.WriteLine(line);

			this.WriteTags(srcAttr, sw);

			foreach (FensaRaSoundSource src in srcs)
			{
				line = CsvSerializer.Serialize(src, srcAttr.Tags, SeparatedCharctor) as string;
				sw.WriteLine(line);
			}

			{
				var text = CsvSerializer.MakeEndTag(new[] { srcAttr.Name }, SeparatedCharctor);
				sw.WriteLine(text);
			}
		}

		#region DeSerialize

		/// <summary>
		/// Returns the project built from the file, or null if no project line was loaded. parent
		/// must carry an OrcaManager, which is used to register every object created.
		/// </summary>
		public object DeSerialize(string inputPath, OrcaObject parent)
		{
			FensaRaProject proj = null;
			OrcaManager orcaManager = parent.OrcaManager;

			var projectAttr = FensaRaCsvSerializeAttribute.GetAttribute(typeof(FensaRaProject));
			var soundBankAttr = FensaRaCsvSerializeAttribute.GetAttribute(typeof(FensaRaSoundBank));
			var soundSourceAttr = FensaRaCsvSerializeAttribute.GetAttribute(typeof(FensaRaSoundSource));

			// Tags are built exactly as the writer builds them, so recognising a section is a
			// plain string comparison on the first column.
			string projectTag = CsvSerializer.MakeTag(new[] { projectAttr.Name }, SeparatedCharctor);
			string soundBankTag = CsvSerializer.MakeTag(new[] { soundBankAttr.Name }, SeparatedCharctor);
			string soundSourceTag = CsvSerializer.MakeTag(new[] { soundSourceAttr.Name }, SeparatedCharctor);

			string projectEndTag = CsvSerializer.MakeEndTag(new[] { projectAttr.Name }, SeparatedCharctor);
			string soundBankEndTag = CsvSerializer.MakeEndTag(new[] { soundBankAttr.Name }, SeparatedCharctor);
			string soundSourceEndTag = CsvSerializer.MakeEndTag(new[] { soundSourceAttr.Name }, SeparatedCharctor);

			// Non means outside any section; value lines met while in Non are ignored.
			var deserializeType = DeSerializeType.Non;
			string[] properties = null;

			// FileShare.ReadWrite lets the file be read while another handle has it open for
			// writing; the StreamReader below disposes this stream.
			FileStream fs = new FileStream(inputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

			using (var sr = new StreamReader(fs, Encoding.GetEncoding(EncodingCodePageName)))
			{
				while (sr.Peek() != -1)
				{
					string line = sr.ReadLine();
					// This splits on ',' outside quotes directly instead of using SeparatedCharctor.
					// The two must stay equal or saved files will not load. A quoted field loses
					// its quotes, and doubled quotes inside it become one.
					string[] row = VellaNia.BrireRen.Utilities.CsvSerializer.SplitCsvLine(line, ',');
					for (int i = 0; i < row.Length; i++)
					{
						if (row[i].StartsWith("\""))
						{
							row[i] = row[i].Substring(1, row[i].Length - 2).Replace("\"\"", "\"");
						}
					}

					if (row != null && row.Length > 0)
					{
						string col = row[0];
						if (!string.IsNullOrEmpty(col))
						{
							// A first column starting with "<" marks either a section tag or a
							// header line; anything else is a value line.
							string tag = col.Substring(0, 1);
							if (string.Equals(tag, "<"))
							{
								// タグである
								if (projectTag.Equals(col))
								{
									deserializeType = DeSerializeType.Project;
								}
								else if (soundBankTag.Equals(col))
								{
									deserializeType = DeSerializeType.Bank;
								}
								else if (soundSourceTag.Equals(col))
								{
									deserializeType = DeSerializeType.Source;
								}
								else if (projectEndTag.Equals(col))
								{
									deserializeType = DeSerializeType.Non;
								}
								else if (soundBankEndTag.Equals(col))
								{
									deserializeType = DeSerializeType.Non;
								}
								else if (soundSourceEndTag.Equals(col))
								{
									deserializeType = DeSerializeType.Non;
								}
								else
								{
									if (deserializeType != DeSerializeType.Non)
									{
										// プロパティ配列
										for (int i = 0; i < row.Length; i++)
										{
											row[i] = row[i].Replace("<", "");
											row[i] = row[i].Replace(">", "");
										}

										properties = row;
									}
								}
							}
							else
							{
								if (deserializeType != DeSerializeType.Non)
								{
									// 値配列
									Dictionary<string, string> kvp = new Dictionary<string, string>();
									// Header and value columns are paired up to the shorter of the
									// two lines, and columns with an empty header name are
									// skipped. If a header repeats a name, Add throws.
									for (int n = 0; n < properties.Length && n < row.Length; n++)
									{
										if (!string.IsNullOrEmpty(properties[n]))
										{
											// Bank rows that name FensaRaVag2Bank are
											// loaded as FensaRaHEVagBank before
											// Type.GetType resolves the name.
											if (deserializeType == DeSerializeType.Bank && string.Equals(properties[n], "OrcaType")
												&& string.Equals(row[n], "VellaNia.DradaVan.Objects.FensaRaVag2Bank"))
											{
												row[n] = "VellaNia.DradaVan.Objects.FensaRaHEVagBank";
											}

											kvp.Add(properties[n], row[n]);
										}
									}

									// Every value line must supply an OrcaType column; without it
									// the indexer throws KeyNotFoundException.
									var type = Type.GetType(kvp["OrcaType"]);
									var expectedType = GetExpectedType(deserializeType);
									object item = null;
									// The resolved type must derive from the section's expected
									// type, so a bank section cannot create a source; otherwise
									// item stays null and the line is skipped.
									if (type != null && expectedType != null && expectedType.IsAssignableFrom(type))
									{
										item = CsvSerializer.CretateInstance(type, kvp);
									}
									if (item is OrcaObject)
									{
										OrcaObject obj = (OrcaObject)item;

										// 登録

										switch (deserializeType)
										{
											// The project is added under parent before Initialize.
											// Bank and source lines go into proj's folders, so a
											// project line must come before them.
											case DeSerializeType.Project:
												proj = (FensaRaProject)obj;
												orcaManager.Add(parent, proj);
												proj.Initialize();
												break;
											case DeSerializeType.Bank:
												orcaManager.Add(proj.SoundBankFolder, obj);
												break;
											case DeSerializeType.Source:
												var src = (FensaRaSoundSource)obj;
												// The source is loaded before it is added to the
												// project's source folder.
												src.Load();
												orcaManager.Add(proj.SoundSourceFolder, obj);
												break;
											default:
												break;
										}

									}
								}
							}
						}
					}
				}
			}

			return proj;
		}

		/// <summary>
		/// Maps the current section to the base type its lines must produce; Non gives null.
		/// </summary>
		private static Type GetExpectedType(DeSerializeType deserializeType)
		{
			switch (deserializeType)
			{
				case DeSerializeType.Project:
					return typeof(FensaRaProject);
				case DeSerializeType.Bank:
					return typeof(FensaRaSoundBank);
				case DeSerializeType.Source:
					return typeof(FensaRaSoundSource);
				default:
					return null;
			}
		}

		#endregion

		#region CsvSerializer

		/// <summary>
		/// Helpers shared by the writer and reader: tag text, reflection-based value lines and
		/// instance creation from name/value pairs.
		/// </summary>
		private class CsvSerializer
		{
			/// <summary>
			/// Wraps each name in angle brackets and joins them with the separator, so {"A","B"}
			/// gives "&lt;A&gt;,&lt;B&gt;"; an empty array gives "".
			/// </summary>
			public static string MakeTag(string[] tagNames, string separatedCharctor)
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < tagNames.Length; i++)
				{
					var tagName = tagNames[i];
					sb.Append("<");
					sb.Append(tagName);
					sb.Append(">");
					if (i < tagNames.Length - 1)
					{
						sb.Append(separatedCharctor);
					}
				}

				return sb.ToString();
			}

			/// <summary>
			/// Same as MakeTag but with "&lt;/", so {"A"} gives "&lt;/A&gt;".
			/// </summary>
			public static string MakeEndTag(string[] tagNames, string separatedCharctor)
			{
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < tagNames.Length; i++)
				{
					var tagName = tagNames[i];
					sb.Append("</");
					sb.Append(tagName);
					sb.Append(">");
					if (i < tagNames.Length - 1)
					{
						sb.Append(separatedCharctor);
					}
				}

				return sb.ToString();
			}

			/// <summary>
			/// Looks up each named property on the item's runtime type and appends its text
			/// followed by the separator, so every line ends with a separator.
			/// </summary>
			public static object Serialize(object item, string[] propetyNames, string separatedCharctor)
			{
				StringBuilder sb = new StringBuilder();
				Type type = item.GetType();
				foreach (var n in propetyNames)
				{
					var prop = type.GetProperty(n);
					if (prop != null)
					{
						var attr = Attribute.GetCustomAttribute(prop, typeof(CsvSerializableAttribute));
						if (attr != null)
						{
							if (attr is CsvSerializableAttribute)
							{
								// A value holding the separator or a quote is quoted with inner
								// quotes doubled, so it reads back as one field.
								var val = Convert.ToString(prop.GetValue(item, null));
								if (val.Contains(separatedCharctor) || val.Contains("\""))
								{
									val = "\"" + val.Replace("\"", "\"\"") + "\"";
								}
								sb.Append(val);
								sb.Append(separatedCharctor);
							}
						}
					}
					else
					{
						// A name with no matching property still adds an empty field, keeping
						// later fields under their header columns.
						sb.Append(separatedCharctor);
					}
				}

				// Fields beyond the last header column are not read back, because DeSerialize
				// pairs columns only up to the header's length.
				return sb.ToString();
			}

			/// <summary>
			/// Writes every public property marked CsvSerializableAttribute, values appended as
			/// they are, each followed by the separator.
			/// </summary>
			public static object Serialize(object item, string separatedCharctor)
			{
				StringBuilder sb = new StringBuilder();
				Type type = item.GetType();
				PropertyInfo[] props = type.GetProperties();
				foreach (PropertyInfo prop in props)
				{
					var attr = Attribute.GetCustomAttribute(prop, typeof(CsvSerializableAttribute));
					if (attr != null)
					{
						if (attr is CsvSerializableAttribute)
						{
							var val = prop.GetValue(item, null);
							sb.Append(val);
							sb.Append(separatedCharctor);
						}
					}
				}

				return sb.ToString();
			}

			/// <summary>
			/// A plain String.Split with no handling of quoted fields.
			/// </summary>
			public static string[] SplitString(string text, char[] separatedCharctor)
			{
				return text.Split(separatedCharctor);
			}

			/// <summary>
			/// Creates the type with its parameterless constructor, then sets each writable
			/// property named in properties from its string value.
			/// </summary>
			public static object CretateInstance(Type createType, Dictionary<string, string> properties)
			{
				var instance = Activator.CreateInstance(createType);
				Type instanceType = instance.GetType();

				// Keys and Values of one Dictionary enumerate in matching order, so each name
				// lines up with its value.
				var propKeyEnumerator = properties.Keys.GetEnumerator();
				var propValueEnumerator = properties.Values.GetEnumerator();

				while (propKeyEnumerator.MoveNext() && propValueEnumerator.MoveNext())
				{
					string propName = propKeyEnumerator.Current as string;
					string propValue = propValueEnumerator.Current as string;

					var prop = instanceType.GetProperty(propName);
					// Names with no matching property, or whose property is read-only, are
					// skipped.
					if (prop != null && prop.CanWrite)
					{
						// The property's current value decides the target type for
						// Scanf.ChangeType, so the property must already hold a non-null value
						// after construction.
						var klass = prop.GetValue(instance, null);
						var setVal = Scanf.ChangeType(propValue, klass.GetType());

						prop.SetValue(instance, setVal, null);
					}
				}

				return instance;
			}
		}

		#endregion

		#region DeSerializeType

		/// <summary>
		/// Which section DeSerialize is in; Non means outside any section.
		/// </summary>
		private enum DeSerializeType
		{
			Project,
			Bank,
			Source,
			Non,
		}

		#endregion
	}
}
