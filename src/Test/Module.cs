/*
 * Groups DAS configuration enumerations under the nested sealed classes Test, Module, Channel and
 * Sensor. Their private constructors leave them usable only as qualifying names, as in
 * Test.Module.Channel.Sensor.ExcitationVoltageOption. Each enum member carries a Description
 * attribute holding its display text. Static helpers on Module and Sensor parse recording modes
 * from strings and map excitation options to and from voltage magnitudes, using the
 * VoltageMagnitude attribute on each option.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace RALMEDEX.DAS.Concepts
{
	public sealed class Test
	{
		private Test()
		{ }

	public sealed class Module
	{

        #region Enumerations

        /// <summary>
        /// The numeric values are not contiguous: 3 is skipped, so they cannot serve as array
        /// indices.
        /// </summary>
        public enum RecordingMode
        {
            [Description("Invalid arm mode")]
            InvalidArmMode = 0,
            [Description("Circular buffer")]
            CircularBuffer = 1,
            [Description("Recorder mode")]
            RecorderMode = 2,
            [Description("Circular buffer Multiple-Events")]
            AutoCircularBufferMode = 4,
            [Description("Recorder mode Multiple-Events")]
            AutoRecorderMode = 5,
            [Description("Immediate mode")]
            ImmediateMode = 6,
            [Description("High Power mode")]
            HighPowerRecorderMode = 7,
            [Description("Low Power mode")]
            LowPowerRecorderMode = 8,
            [Description("Continuous mode")]
            ContinuousRecorderMode = 9,
			[Description("Hybrid mode")]
			HybridRecorderMode = 10,
			[Description("Hybrid mode Multiple-Events")]
			MultiHybridRecorderMode = 11
		}

		#endregion

		private Module()
		{ }

		#region Convert to/from primitive data-types

		public static Module.RecordingMode GetRecordingModeFromString(System.String recordingMode)
		{
			try
			{
				// Enum.Parse here is case-sensitive and accepts member names or numeric strings. A
				// numeric string such as "3" parses even though no member has that value.
				return (Module.RecordingMode)System.Enum.Parse(typeof(Module.RecordingMode), recordingMode);
			}
			catch (System.Exception ex)
			{
				// Null, empty or unknown input is rethrown with the input quoted, or shown as
				// <<NULL>> when it is null.
				throw new System.Exception("encountered problem getting recording mode from string representation " + (null == recordingMode ? "<<NULL>>" : "\"" + recordingMode + "\""), ex);
			}
		}

		#endregion

		#region Channel sub-module

		public sealed class Channel
		{
			private Channel()
			{ }

			#region Sensor sub-module

			public sealed class Sensor
			{
				private Sensor()
				{ }

				#region Types

				public enum CouplingModes
				{
					[System.ComponentModel.Description("AC")]
                    AC = 0,	
					/// <summary>
					/// The DC member's display text is AC/DC.
					/// </summary>
					[Description("AC/DC")]
					DC = 1,
				};

				public enum ShuntModeType
				{
					[Description("Internal")]
					Internal = 0x00,
					[Description("External")]
					External = 0x01,
					[Description("Emulation")]
					Emulation = 0x02,
					[Description("None")]
					None = 0x03
				};

                public enum ZeroMethodType
                {
                    [Description("Average Over Time")]
                    AverageOverTime = 0x00,
                    [Description("Use Diagnostics Zero")]
                    UsePreEventDiagnosticsZero = 0x01,
                    [Description("Absolute Zero")]
                    None = 0x02
                };

				/// <summary>
				/// Uses the same values as ZeroMethodType; only the name of 0x01 differs.
				/// </summary>
				public enum OriginalZeroMethodType
				{
					[Description("Average Over Time")]
					AverageOverTime = 0x00,
					[Description("Use Diagnostics Zero")]
					UsePreCalZero = 0x01,
					[Description("Absolute Zero")]
					None = 0x02
				};

                /// <summary>
                /// Each member is a distinct single bit, from 0x1 up to 0x40.
                /// </summary>
                public enum BridgeType
                {
					[Description("IEPE")]
                    IEPE = 0x1,	
					[Description("Quarter")]
					QuarterBridge = 0x2,
					[Description("Bridge-Half")]
					HalfBridge = 0x4,
					[Description("Bridge-Full")]
					FullBridge = 0x8,
					[Description("DigitalInput")]
					DigitalInput = 0x10,
                    [Description("SQUIB")]
                    SQUIB = 0x20,
					[Description("TOMDigital")]
					TOMDigital = 0x40,
				};

				/// <summary>
				/// Excitation voltage magnitude definitions for legacy DAS.  
				/// </summary>
				public enum ExcitationVoltageOption
				{
					/// <summary>
					/// The integer values are positions, not volts; the volts come from the
					/// VoltageMagnitude attribute. So Volt2_5 is 2 as an integer but tagged 2.5,
					/// and Undefined is tagged 0.
					/// </summary>
					[VoltageMagnitude(0)]
					[Description("Undefined")]
					Undefined = 0,

					[VoltageMagnitude(2)]
					[Description("2.0")]
					Volt2 = 1,

					[VoltageMagnitude(2.5)]
					[Description("2.5")]
					Volt2_5 = 2,

					[VoltageMagnitude(3)]
					[Description("3.0")]
                    Volt3	= 3,	

					[VoltageMagnitude(5)]
					[Description("5.0")]
					Volt5 = 4,

					[VoltageMagnitude(10)]
					[Description("10.0")]
					Volt10 = 5,
				};

				#endregion

				#region ExcitationVoltageOption attributes

				[AttributeUsage(AttributeTargets.Field)]
				public class VoltageMagnitudeAttribute
					: System.Attribute
				{
					private readonly double _Value;

					public double Value
					{
						get { return _Value; }
					}

					public VoltageMagnitudeAttribute(double value)
					{
						_Value = value;
					}
				}

				public class VoltageMagnitudeAttributeCoder
					: Utilities.AttributeCoder<ExcitationVoltageOption, VoltageMagnitudeAttribute, double>
				{
					/// <summary>
					/// Passes the base coder a selector that reads each attribute's Value, which
					/// the two lookups below then decode and encode.
					/// </summary>
					public VoltageMagnitudeAttributeCoder()
						: base(attribute => attribute.Value, null)
					{ }
				}

				#endregion

				public static double GetExcitationVoltageMagnitudeFromEnum(ExcitationVoltageOption target)
				{
					try
					{
						// A new coder is built on each call. Example: Volt10 decodes to 10.
						return new VoltageMagnitudeAttributeCoder().DecodeAttributeValue(target);
					}
					catch (System.Exception ex)
					{
						throw new System.Exception("encountered problem attempting to get excitation voltage magnitude from enum", ex);
					}
				}

				public static ExcitationVoltageOption GetExcitationVoltageEnumFromMagnitude(double magnitude)
				{
					try
					{
						// Reverse lookup from a magnitude to its option. Any failure in the coder
						// is wrapped with the message below.
						return new VoltageMagnitudeAttributeCoder().EncodeAttributeValue(magnitude);
					}
					catch (System.Exception ex)
					{
						throw new System.Exception("encountered problem attempting to get excitation voltage enum from magnitude", ex);
					}
				}
			}

			#endregion
		}

		#endregion
	}
	}

}
