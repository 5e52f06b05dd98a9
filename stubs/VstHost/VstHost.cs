// Stand-in for the outside managed library "VstHost", which hosts native audio effect plug-in DLLs
// (those can't be loaded here). Only the members the effect windows and the encoder call.
// LoadPlugin accepts any existing file and loads one built-in effect in its place: a stereo gain and
// pan with two parameters (Gain: -24 dB .. +12 dB, Pan: left .. right) and two programs ("Default",
// "Quiet" = -12 dB). It has no editor window of its own, so the windows show its parameters as
// sliders. ProcessReplacing applies gain and pan to each block.
using System;
using System.Drawing;
using System.IO;

namespace VellaNia.BrireRen.Audio.Vst
{
	/// <summary>Hosts one effect plug-in.</summary>
	public class VstHost
	{
		private static int nextHandle = 1;
		private readonly float[] parameters = new float[2];
		private int program;

		public VstHost()
		{
			LibName = string.Empty;
			EffectName = string.Empty;
			VenderString = string.Empty;
			ProductString = string.Empty;
		}

		/// <summary>Zero while no plug-in is loaded.</summary>
		public IntPtr Handle { get; private set; }
		public string LibName { get; private set; }
		public string EffectName { get; private set; }
		public string VenderString { get; private set; }
		public string ProductString { get; private set; }
		public int NumInput { get { return Handle == IntPtr.Zero ? 0 : 2; } }
		public int NumOutput { get { return Handle == IntPtr.Zero ? 0 : 2; } }
		public int NumParam { get { return Handle == IntPtr.Zero ? 0 : parameters.Length; } }
		public int NumProgram { get { return Handle == IntPtr.Zero ? 0 : 2; } }
		public bool IsSynth { get { return false; } }
		public bool HasEditor { get { return false; } }
		public bool Bypass { get; set; }
		public Rectangle EditorRect { get { return Rectangle.Empty; } }

		/// <summary>Loads the built-in effect under the name of an existing plug-in file.</summary>
		public void LoadPlugin(string dllPath)
		{
			CloseEffect();
			if (File.Exists(dllPath))
			{
				Handle = new IntPtr(nextHandle++);
				LibName = dllPath;
				EffectName = Path.GetFileNameWithoutExtension(dllPath);
				VenderString = "stubs/VstHost";
				ProductString = "Gain and pan";
				SetProgram(0);
			}
		}

		public void CloseEffect()
		{
			Handle = IntPtr.Zero;
			LibName = EffectName = VenderString = ProductString = string.Empty;
			Bypass = false;
		}

		public string GetParamName(int index)
		{
			return index == 0 ? "Gain" : index == 1 ? "Pan" : string.Empty;
		}

		public string GetParamLabel(int index)
		{
			return index == 0 ? "dB" : string.Empty;
		}

		public string GetParamDisplay(int index)
		{
			if (index == 0)
			{
				return GainDb.ToString("0.0");
			}
			if (index == 1)
			{
				int pan = (int)Math.Round((parameters[1] - 0.5f) * 200);
				return pan == 0 ? "C" : pan < 0 ? "L" + (-pan) : "R" + pan;
			}
			return string.Empty;
		}

		public float GetParameter(int index)
		{
			return index >= 0 && index < parameters.Length ? parameters[index] : 0f;
		}

		public void SetParameter(int index, float value)
		{
			if (index >= 0 && index < parameters.Length)
			{
				parameters[index] = Math.Max(0f, Math.Min(1f, value));
			}
		}

		public string GetProgramName(int index)
		{
			return index == 0 ? "Default" : index == 1 ? "Quiet" : string.Empty;
		}

		public void SetProgram(int index)
		{
			program = index;
			parameters[0] = index == 1 ? 12f / 36f : 24f / 36f;
			parameters[1] = 0.5f;
		}

		public void OpenEditor(IntPtr parentHandle) { }

		public void CloseEditor() { }

		public void DoEditIdle() { }

		/// <summary>Writes the inputs with gain and pan applied to the outputs (channel 0 left, 1 right).</summary>
		public void ProcessReplacing(float[][] inputs, float[][] outputs, int blockSize)
		{
			float gain = (float)Math.Pow(10, GainDb / 20);
			for (int ch = 0; ch < outputs.Length && ch < inputs.Length; ch++)
			{
				float pan = inputs.Length < 2 ? 1f : ch == 0 ? Math.Min(1f, 2f * (1f - parameters[1])) : Math.Min(1f, 2f * parameters[1]);
				for (int i = 0; i < blockSize; i++)
				{
					outputs[ch][i] = inputs[ch][i] * gain * pan;
				}
			}
		}

		private double GainDb
		{
			get { return -24 + 36 * parameters[0]; }
		}
	}
}
