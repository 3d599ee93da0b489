using System;
using System.Globalization;
using RALMEDEX.DAS.Concepts;

namespace ScaleAdc
{
    /// <summary>
    /// Scales each ADC count given as an argument to millivolts and engineering units.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments the usage is printed and 1 is returned, so a calling script sees a
            // failure.
            if (args.Length == 0)
            {
                Console.WriteLine("usage: dotnet run --project examples/ScaleAdc -- ADC [ADC ...]");
                return 1;
            }
            // 0.25 mV a count; 0.05 mV per EU for each volt of a nominal 10 V excitation: 0.5 EU a count
            DataScaler scaler = new DataScaler();
            scaler.SetScaleFactorMv(0.25);
            scaler.SetMvPerEu(0.05);
            scaler.ProportionalToExcitation = true;
            scaler.NominalExcitationVoltage = Test.Module.Channel.Sensor.ExcitationVoltageOption.Volt10;
            scaler.IsInverted = false;
            foreach (string arg in args)
            {
                // Int16.Parse throws on text that is not a whole number from -32768 to 32767. The
                // invariant culture makes the same arguments parse alike under every locale.
                Int16 adc = Int16.Parse(arg, CultureInfo.InvariantCulture);
                Console.WriteLine(String.Format(CultureInfo.InvariantCulture, "ADC {0}: {1} mV, {2} EU", adc, scaler.GetMv(adc), scaler.GetEU(adc)));
            }
            return 0;
        }
    }
}
