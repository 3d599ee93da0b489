/*
 * Checks the conversions between names, enum members, excitation magnitudes and DAS ids, and that
 * bad input is refused with an exception.
 */
using System;
using RALMEDEX.DAS.Concepts.DAS;
using Xunit;
using Sensor = RALMEDEX.DAS.Concepts.Test.Module.Channel.Sensor;

namespace RALMEDEX.DAS.Concepts.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void RecordingModeIsReadFromItsNameAndAnUnknownNameIsRefused()
        {
            Assert.Equal(Test.Module.RecordingMode.HybridRecorderMode, Test.Module.GetRecordingModeFromString("HybridRecorderMode"));
            var e = Assert.ThrowsAny<Exception>(() => Test.Module.GetRecordingModeFromString("Bogus"));
            // The error message quotes the refused name.
            Assert.Contains("\"Bogus\"", e.Message);
        }

        [Fact]
        public void ExcitationOptionAndMagnitudeConvertBothWaysAndAnUnknownMagnitudeIsRefused()
        {
            Assert.Equal(2.5, Sensor.GetExcitationVoltageMagnitudeFromEnum(Sensor.ExcitationVoltageOption.Volt2_5));
            // Undefined maps to a magnitude of 0 rather than failing.
            Assert.Equal(0.0, Sensor.GetExcitationVoltageMagnitudeFromEnum(Sensor.ExcitationVoltageOption.Undefined));
            Assert.Equal(Sensor.ExcitationVoltageOption.Volt10, Sensor.GetExcitationVoltageEnumFromMagnitude(10));
            var e = Assert.ThrowsAny<Exception>(() => Sensor.GetExcitationVoltageEnumFromMagnitude(7));
            // No option matches 7 V, and the cause sits as an Exceptional.Exception inside the
            // exception that is thrown.
            Assert.IsType<Utilities.Exceptional.Exception>(e.InnerException);
        }

        [Fact]
        public void DasIdsEqualIgnoringCaseOrderConvertAndRefuseNull()
        {
            Id id = "DAS-01";
            // Ids compare equal regardless of letter case. The hash-set lookup below needs ids
            // that differ only in case to have matching hash codes.
            Assert.True(id.Equals(new Id("das-01")));
            Assert.False(id.Equals(new Id("DAS-02")));
            Assert.True(id.CompareTo(new Id("DAS-02")) < 0);
            Assert.Contains(new Id("das-01"), new System.Collections.Generic.HashSet<Id> { id });
            // An id converts implicitly from and to a string and keeps the text's case as given.
            string text = id;
            Assert.Equal("DAS-01", text);
            var e = Assert.ThrowsAny<Utilities.Exceptional.Exception>(() => id.CompareTo(null));
            Assert.IsType<ArgumentNullException>(e.InnerException);
        }
    }
}
