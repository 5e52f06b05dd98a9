/*
 * Serializes a list of cue commands into one big-endian byte array. MakeCommandBinary skips
 * disabled commands and hands each enabled one to WriteCommand. WriteCommand chooses the command's
 * code, its size byte and the encoding of each value, then writes the record to the shared
 * MemoryStream. The two Put overloads do all the byte ordering: one adds rounded, scaled values to
 * a list, and the other writes the code straight to the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VellaNia.SolraTro.AcCore.AcCoreTomObject;

namespace VellaNia.Adx2.CodeGenerator {
	/***********************/
	/* CodeGenクラスの処理 */
	/***********************/
	public partial class CodeGen {
		/// <summary>
		/// Encodes a command list, each enabled command as its code (big-endian Halfword), its
		/// size (1 byte, CueSheetDefines.commandSize*) and its values, big-endian: integer values
		/// as they are, float values scaled by a CueSheetDefines.FloatResolution*. A command with a
		/// random range is written as its WithRandomRange form. Returns null for no commands.
		/// </summary>
		byte [] MakeCommandBinary (List <AcTomCommand> commands) {
			// A null or empty list gives null. A list whose commands are all disabled gives an
			// empty array instead, so callers can receive either.
			if (commands == null || commands.Count == 0) {
				return null;
			}
			// Records are concatenated back to back, with no count or terminator anywhere in the
			// output.
			MemoryStream stream = new MemoryStream ();
			foreach (AcTomCommand command in commands) {
				if (command.EnableFlag) {
					WriteCommand (stream, command);
				}
			}
			return stream.ToArray ();
		}

		/// <summary>
		/// The values are collected in a list first, because the case branch may change the code to
		/// its random-range variant and sets the size byte. Only after the switch are the 2-byte
		/// code, the 1-byte size and the values written, in that order.
		/// </summary>
		static void WriteCommand (MemoryStream stream, AcTomCommand command) {
			uint [] u = command.ValueUint32;
			float [] f = command.ValueFloat32;
			// A nonzero value in either random range selects the random variant. Except for
			// biquad, the cases then write only RandomRange, never RandomRange_2.
			bool random = command.RandomRange != 0 || command.RandomRange_2 != 0;
			enumTomCommand code = command.Type;
			List <byte> values = new List <byte> ();
			int size;
			// Cases without a random-range variant, from bandpass downwards, keep the original
			// code even when a random range is set.
			switch (command.Type) {
				case enumTomCommand.volumeGain_Resolution100:
					code = random ? enumTomCommand.volumeGainWithRandomRange_Resolution100 : code;
					size = random ? CueSheetDefines.commandSizeVolumeGainWithRandomRange : CueSheetDefines.commandSizeVolumeGain;
					Put (values, f [0] * CueSheetDefines.FloatResolution_100, 2);
					if (random) Put (values, command.RandomRange * CueSheetDefines.FloatResolution_100, 2);
					break;
				case enumTomCommand.pitchOffset:
					code = random ? enumTomCommand.pitchOffsetWithRandomRange : code;
					size = random ? CueSheetDefines.commandSizePitchOffsetWithRandomRange : CueSheetDefines.commandSizePitchOffset;
					Put (values, f [0] * CueSheetDefines.FloatResolution_10, 2);
					if (random) Put (values, command.RandomRange * CueSheetDefines.FloatResolution_10, 2);
					break;
				case enumTomCommand.pan3dAngle:
					code = random ? enumTomCommand.pan3dAngleWithRandomRange : code;
					size = random ? CueSheetDefines.commandSizePan3dAngleWithRandomRange : CueSheetDefines.commandSizePan3dAngle;
					Put (values, f [0] * CueSheetDefines.FloatResolution_10, 2);
					if (random) Put (values, command.RandomRange * CueSheetDefines.FloatResolution_10, 2);
					break;
				case enumTomCommand.pan3dInteriorDistanceGain:
					code = random ? enumTomCommand.pan3dInteriorDistanceGainWithRandomRange : code;
					size = random ? CueSheetDefines.commandSizePan3dInteriorDistanceGainWithRandomRange : CueSheetDefines.commandSizePan3dInteriorDistanceGain;
					Put (values, f [0] * CueSheetDefines.FloatResolution, 2);
					if (random) Put (values, command.RandomRange * CueSheetDefines.FloatResolution, 2);
					break;
				case enumTomCommand.preDelay:
					// Seconds, written in milliseconds.
					code = random ? enumTomCommand.preDelayWithRandomRange : code;
					size = random ? CueSheetDefines.commandSizePreDelayWithRandomRange : CueSheetDefines.commandSizePreDelay;
					Put (values, f [0] * CueSheetDefines.FloatResolution_1000, 2);
					if (random) Put (values, command.RandomRange * CueSheetDefines.FloatResolution_1000, 2);
					break;
				case enumTomCommand.biquad:
					code = random ? enumTomCommand.biquadWithRandomRange : code;
					size = random ? CueSheetDefines.commandSizeBiquadWithRandomRange : CueSheetDefines.commandSizeBiquad;
					// Biquad's layout is u[0] as one byte, then three floats, each scaled by its
					// own resolution.
					Put (values, u [0], 1);
					Put (values, f [0] * CueSheetDefines.FloatResolution, 2);
					Put (values, f [1] * CueSheetDefines.FloatResolution_100, 2);
					Put (values, f [2] * CueSheetDefines.FloatResolution_1000, 2);
					if (random) {
						Put (values, command.RandomRange * CueSheetDefines.FloatResolution, 2);
						Put (values, command.RandomRange_2 * CueSheetDefines.FloatResolution_100, 2);
					}
					break;
				case enumTomCommand.bandpass:
					size = CueSheetDefines.commandSizeBandpass;
					Put (values, f [0] * CueSheetDefines.FloatResolution, 2);
					Put (values, f [1] * CueSheetDefines.FloatResolution, 2);
					break;
				case enumTomCommand.priorityModeAndValue:
					size = CueSheetDefines.commandSizePriorityModeAndValue;
					Put (values, u [0], 2);
					break;
				case enumTomCommand.volumeEnvelopeAttackRateAndCurve:
				case enumTomCommand.volumeEnvelopeDecayRateAndCurve:
				case enumTomCommand.volumeEnvelopeReleaseRateAndCurve:
					// Time in ms, curve type, curve strength.
					size = CueSheetDefines.commandSizeVolumeEnvelopeRateAndCurve;
					Put (values, u [0], 2);
					Put (values, u [1], 1);
					// The float value is scaled and then stored in a single byte, so only the low
					// 8 bits of the rounded result survive.
					Put (values, f [0] * CueSheetDefines.FloatResolution_10, 1);
					break;
				case enumTomCommand.volumeEnvelopeDelayAndHold:
					size = CueSheetDefines.commandSizeVolumeEnvelopeDelayAndHold;
					Put (values, u [0], 2);
					Put (values, u [1], 2);
					break;
				case enumTomCommand.volumeEnvelopeSustainLevel:
					size = CueSheetDefines.commandSizeVolumeEnvelopeEnvelopeSustainLevel;
					Put (values, f [0] * CueSheetDefines.FloatResolution, 2);
					break;
				case enumTomCommand.panType:
				case enumTomCommand.mute:
					// panType and mute share the same one-byte value layout and differ only in the
					// size constant.
					size = command.Type == enumTomCommand.mute ? CueSheetDefines.commandSizeMute : CueSheetDefines.commandSizePanType;
					Put (values, u [0], 1);
					break;
				case enumTomCommand.pan3dVolume:
				case enumTomCommand.pos3dVolume:
				case enumTomCommand.pos3dDopplerCoefficient:
					size = CueSheetDefines.commandSizePan3dVolume;
					Put (values, f [0] * CueSheetDefines.FloatResolution, 2);
					break;
				case enumTomCommand.mixdownCenterSendGain_Synth:
				case enumTomCommand.mixdownLfeSendGain_Synth:
				case enumTomCommand.bus0Send:
				case enumTomCommand.bus1Send_Cue:
				case enumTomCommand.bus2Send_Cue:
				case enumTomCommand.bus3Send_Cue:
				case enumTomCommand.bus4Send_Cue:
				case enumTomCommand.bus5Send_Cue:
				case enumTomCommand.bus6Send_Cue:
				case enumTomCommand.bus7Send_Cue:
					size = CueSheetDefines.commandSizeBusSendGain;
					Put (values, f [0] * CueSheetDefines.FloatResolution, 2);
					break;
				case enumTomCommand.pos3dInsideAndOutsideAngle:
					size = CueSheetDefines.commandSizePos3dInsideAndOutsideAngle;
					Put (values, f [0] * CueSheetDefines.FloatResolution_10, 2);
					Put (values, f [1] * CueSheetDefines.FloatResolution_10, 2);
					break;
				case enumTomCommand.pos3dDistanceMin:
				case enumTomCommand.pos3dDistanceMax:
					size = CueSheetDefines.commandSizePos3dDistance;
					// These are the only values written in four bytes, so larger scaled distances
					// fit without wrapping.
					Put (values, f [0] * CueSheetDefines.FloatResolution_100, 4);
					break;
				case enumTomCommand.pos3dAisacControl:
				case enumTomCommand.pos3dListnerBaseAisacControlAngle:
				case enumTomCommand.pos3dSourceBaseAisacControlAngle:
					size = CueSheetDefines.commandSizePos3dAisacControl;
					Put (values, u [0], 2);
					break;
				default:
					// An enabled command of an unhandled type throws here and stops the whole
					// MakeCommandBinary call. Disabled commands never reach this switch.
					throw new NotImplementedException ("このタイプのコマンドは未実装ですよ！！ " + command.Type);
			}
			// The enum value is written in two bytes, so only its low 16 bits are kept.
			Put (stream, (uint)code, 2);
			stream.WriteByte ((byte)size);
			stream.Write (values.ToArray (), 0, values.Count);
		}

		/// <summary>
		/// Appends the low numBytes bytes of value, big-endian; a float is rounded and may be
		/// negative (two's complement).
		/// </summary>
		static void Put (List <byte> values, double value, int numBytes) {
			// Math.Round rounds halves to even by default, so 2.5 gives 2 and 3.5 gives 4. After
			// the cast to long, shifting keeps two's complement. For example, -1 over 2 bytes
			// gives FF FF, and 300 over 1 byte keeps only 0x2C. Out-of-range values wrap without
			// any error.
			long v = (long)Math.Round (value);
			// Writing from the highest requested byte down gives big-endian order, so 0x1234 over
			// 2 bytes becomes 12 34.
			for (int i = numBytes - 1; i >= 0; i--) {
				values.Add ((byte)(v >> (8 * i)));
			}
		}

		/// <summary>
		/// This overload matches the list version but takes an unsigned value that needs no
		/// rounding. WriteCommand uses it only for the command code.
		/// </summary>
		static void Put (MemoryStream stream, uint value, int numBytes) {
			for (int i = numBytes - 1; i >= 0; i--) {
				stream.WriteByte ((byte)(value >> (8 * i)));
			}
		}
	}
}
