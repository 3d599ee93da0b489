/*
 * Checks how DataScaler turns ADC counts into millivolts and engineering units. It covers the
 * offsets in counts, the IEPE bias, how the excitation voltage is chosen and used, inversion with
 * added offsets, and linearization through IRTracc formulas whose zero the scaler sets. Errors
 * from unset or undefined settings are expected as Exceptional.Exception, with the cause nested
 * inside.
 */
using System;
using Xunit;
using ExcitationVoltageOption = RALMEDEX.DAS.Concepts.Test.Module.Channel.Sensor.ExcitationVoltageOption;

namespace RALMEDEX.DAS.Concepts.Tests
{
    public class DataScalerTests
    {
        /// <summary>
        /// Builds an uninverted scaler from a scale factor in mV per count and a sensitivity in mV
        /// per EU. Every other setting stays at the constructor's default.
        /// </summary>
        private static DataScaler Linear(double scaleFactorMv, double mvPerEu)
        {
            DataScaler scaler = new DataScaler();
            scaler.SetScaleFactorMv(scaleFactorMv);
            scaler.SetMvPerEu(mvPerEu);
            scaler.IsInverted = false;
            return scaler;
        }

        [Fact]
        public void GetMvScalesCountsFromTheZeroMvLevelWithTheRemovedAdcAndIepeOffset()
        {
            DataScaler scaler = new DataScaler();
            scaler.SetScaleFactorMv(0.5);
            scaler.SetZeroMvInADC(10);
            scaler.SetRemovedADC(4);
            Assert.Equal(47.0, scaler.GetMv(100));      // (100 + 4 - 10) * 0.5
            scaler.IEPE = true;
            // IEPE adds 12500 mV, so 47 becomes 12547, and the comparison allows rounding to 9
            // decimal places.
            Assert.Equal(12547.0, scaler.GetMv(100), 9); // 47 mV over the 12.5 V bias
        }

        [Fact]
        public void AnUnsetScaleFactorIsAnErrorThatNamesIt()
        {
            var e = Assert.ThrowsAny<Utilities.Exceptional.Exception>(() => new DataScaler().GetMv(1));
            Assert.Contains("DataScaler.ScaleFactorMv", e.Message);
        }

        [Fact]
        public void GetEUDividesMillivoltsByMvPerEu()
        {
            DataScaler scaler = Linear(0.5, 2);
            // The factor is mV per count over mV per EU, 0.5 / 2 = 0.25, so 100 counts give 50 mV,
            // which is 25 EU.
            Assert.Equal(0.25, scaler.GetAdcToEuScalingFactor());
            Assert.Equal(25.0, scaler.GetEU((Int16)100));
            // The result reflects the new sensitivity at once: 50 mV / 1 = 50 EU.
            scaler.SetMvPerEu(1);
            Assert.Equal(50.0, scaler.GetEU((Int16)100));
        }

        [Fact]
        public void ExcitationIsFactoryElseMeasuredElseNominalAndScalesProportionalSensors()
        {
            DataScaler scaler = Linear(0.5, 0.01);
            scaler.NominalExcitationVoltage = ExcitationVoltageOption.Volt5;
            Assert.Equal(5.0, scaler.ExcitationVoltage);
            scaler.MeasuredExcitationVoltage = 4.8;
            Assert.Equal(4.8, scaler.ExcitationVoltage);
            scaler.FactoryExcitationVoltage = 10;
            Assert.Equal(10.0, scaler.ExcitationVoltage);
            // A factory voltage of 0 counts as unset, so the measured voltage applies again.
            scaler.FactoryExcitationVoltage = 0;
            Assert.Equal(4.8, scaler.ExcitationVoltage);

            scaler.FactoryExcitationVoltage = 10;
            scaler.ProportionalToExcitation = true;
            Assert.Equal(5.0, scaler.GetAdcToEuScalingFactor()); // 0.5 / (0.01 * 10)
            scaler.FactoryExcitationVoltage = 0;
            scaler.MeasuredExcitationVoltage = 2;
            Assert.Equal(25.0, scaler.GetAdcToEuScalingFactor()); // 0.5 / (0.01 * 2)
            scaler.ProportionalToExcitation = false;
            // Without proportional scaling the excitation plays no part: 0.5 / 0.01 = 50.
            Assert.Equal(50.0, scaler.GetAdcToEuScalingFactor());
        }

        [Fact]
        public void GetEUInvertsFromTheDataZeroLevelAndAddsInitialAndUserOffsets()
        {
            DataScaler scaler = Linear(0.5, 2);
            Assert.Equal(0.25, scaler.GetAdcToEuScalingFactor());
            scaler.IsInverted = true;
            scaler.SetDataZeroLevelADC(20);
            scaler.SetInitialEU(3);
            scaler.UserOffsetEU = 1.5;
            Assert.Equal(-15.5, scaler.GetEU((Int16)100)); // (100 - 20) * -0.25 + 3 + 1.5
        }

        [Fact]
        public void AnUndefinedNominalExcitationIsRefused()
        {
            DataScaler scaler = Linear(0.5, 2);
            scaler.ProportionalToExcitation = true;
            scaler.NominalExcitationVoltage = ExcitationVoltageOption.Undefined;
            var e = Assert.ThrowsAny<Utilities.Exceptional.Exception>(() => scaler.GetAdcToEuScalingFactor());
            // The invalid-voltage exception sits two wrappers below the exception that is thrown.
            Assert.IsType<DataScaler.InvalidExcitationVoltageException>(e.InnerException.InnerException);
        }

        [Fact]
        public void GetEULinearizesFromTheIRTraccZeroOfTheAverageOverTime()
        {
            DataScaler scaler = Linear(1, 1);
            scaler.NominalExcitationVoltage = ExcitationVoltageOption.Volt5;
            LinearizationFormula formula = new LinearizationFormula();
            // The string sets the AverageOverTime style with a multiplier of 100 and an exponent
            // of -1.
            formula.FromSerializeString("IRTraccAverageOverTime_100x-1");
            scaler.SetLinearizationFormula(formula);
            // With a scale factor of 1, the average of 500 counts becomes a 500 mV zero, which the
            // next comment uses as 0.5 V.
            scaler.SetIRTraccZeros(500, 250);
            // 100 * (1 V)^-1 - 100 * (0.5 V)^-1; the data zero level (0 mV) gives infinity and counts as 0
            Assert.Equal(-100.0, scaler.GetEU(1000.0));
        }

        [Fact]
        public void IRTraccZerosComeFromTheDiagnosticsAdcForItsStyleOrWhenTheAverageIsNaN()
        {
            DataScaler scaler = Linear(2, 1);
            LinearizationFormula formula = new LinearizationFormula();
            // The scaler keeps this same formula object. The style set afterwards takes effect,
            // and SetIRTraccZeros writes MVAt0MM into it.
            scaler.SetLinearizationFormula(formula);
            formula.Style = LinearizationFormula.Styles.IRTraccDiagnosticsZero;
            scaler.SetIRTraccZeros(500, 250);
            // For the diagnostics style the zero is the diagnostics count times the scale factor,
            // 250 * 2, and the average is not used.
            Assert.Equal(500.0, formula.MVAt0MM);
            formula.Style = LinearizationFormula.Styles.IRTraccAverageOverTime;
            scaler.SetIRTraccZeros(double.NaN, 100);
            // An average of NaN falls back to the diagnostics count even for the average style,
            // giving 100 * 2 = 200 mV.
            Assert.Equal(200.0, formula.MVAt0MM);
        }
    }
}
