/*
 * Converts raw analog samples for one channel from ADC counts into millivolts and engineering
 * units. GetMv subtracts the zero-millivolt count, adds back the removed count and multiplies by
 * the millivolt scale factor, with an optional IEPE shift. GetEU has two paths. With a valid
 * linearization formula, it passes that millivolt value through the formula. Otherwise it
 * multiplies the count above the data zero level by a cached ADC-to-EU factor. Both paths then add
 * the initial and user offsets. Each setter of a scaling input clears the cached factors, so the
 * setters may run in any order before a read. SetIRTraccZeros writes a millivolt zero back into
 * the formula.
 */
using System;
using System.Diagnostics;
using System.Linq;

namespace RALMEDEX.DAS.Concepts
{
	/// <summary>
	/// Translates a DAS analog sample from channel counts (ADC) into either engineering 
	/// units (EU) or millivolts (MV). 
	/// </summary>
	public class DataScaler : Utilities.Exceptional
    {
        /// <summary>
        /// Each setting is held in a named Property wrapper. Whether a wrapper is initialized, and
        /// not just its value, drives the fallbacks below for the excitation source, the data zero
        /// level and the initial EU.
        /// </summary>
        private Utilities.DotNetProgrammingConstructs.Property<double> _ScaleFactorMv = new Utilities.DotNetProgrammingConstructs.Property<double>(typeof(DataScaler).Namespace + ".DataScaler.ScaleFactorMv", 0, false);
        private Utilities.DotNetProgrammingConstructs.Property<double> _MvPerEu = new Utilities.DotNetProgrammingConstructs.Property<double>(typeof(DataScaler).Namespace + ".DataScaler.MvPerEu", 1, true);
        private Utilities.DotNetProgrammingConstructs.Property<bool> _ProportionalToExcitation = new Utilities.DotNetProgrammingConstructs.Property<bool>(typeof(DataScaler).Namespace + ".DataScaler.ProportionalToExcitation", false, true);
        private Utilities.DotNetProgrammingConstructs.Property<Test.Module.Channel.Sensor.ExcitationVoltageOption> _NominalExcitationVoltage = new Utilities.DotNetProgrammingConstructs.Property<Test.Module.Channel.Sensor.ExcitationVoltageOption>(typeof(DataScaler).Namespace + ".DataScaler.ExcitationVoltage", Test.Module.Channel.Sensor.ExcitationVoltageOption.Volt5, false);
		private Utilities.DotNetProgrammingConstructs.Property<double> _FactoryExcitationVoltage = new Utilities.DotNetProgrammingConstructs.Property<double>(typeof(DataScaler).Namespace + ".DataScaler.FactoryExcitationVoltage", 0, false);
		private Utilities.DotNetProgrammingConstructs.Property<double> _MeasuredExcitationVoltage = new Utilities.DotNetProgrammingConstructs.Property<double>(typeof(DataScaler).Namespace + ".DataScaler.MeasuredExcitationVoltage", 0, false);
        private Utilities.DotNetProgrammingConstructs.Property<bool> _IsInverted = new Utilities.DotNetProgrammingConstructs.Property<bool>(typeof(DataScaler).Namespace + ".DataScaler.IsInverted", false, false);
        private Utilities.DotNetProgrammingConstructs.Property<double> _initialEU = new Utilities.DotNetProgrammingConstructs.Property<double>(typeof(DataScaler).Namespace + ".DataScaler.InitialEU", 0, false);
        private Utilities.DotNetProgrammingConstructs.Property<Int32> _zeroMvInADC = new Utilities.DotNetProgrammingConstructs.Property<Int32>(typeof(DataScaler).Namespace + ".DataScaler.ZeroMVInADC", 0, true);
        /// <summary>
        /// Starts at Int16.MinValue until SetWindowAverageADC stores a value.
        /// </summary>
        private Utilities.DotNetProgrammingConstructs.Property<Int32> _windowAverageADC = new Utilities.DotNetProgrammingConstructs.Property<Int32>(typeof(DataScaler).Namespace + ".DataScaler.WindowAverageADC", Int16.MinValue, true);
        private Utilities.DotNetProgrammingConstructs.Property<Int32> _removedADC = new Utilities.DotNetProgrammingConstructs.Property<Int32>(typeof(DataScaler).Namespace + ".DataScaler.RemovedADC", 0, true);
        private Utilities.DotNetProgrammingConstructs.Property<Int16> _dataZeroLevelADC = new Utilities.DotNetProgrammingConstructs.Property<Int16>(typeof(DataScaler).Namespace + ".DataScaler.DataZeroLevelADC", 0, true);
        /// <summary>
        /// Added to every EU result on both the linear and the linearized path. It is a plain
        /// field, so changing it never clears a cached factor.
        /// </summary>
        private double _userOffsetEU;
        private LinearizationFormula _linearizationEquation;
        /// <summary>
        /// Cached factors, where null means recompute on the next read. The setters of the inputs
        /// reset them to null.
        /// </summary>
        private double? _AdcToEuScalingFactor;
		private double? _AdcToMvScalingFactor;
        private bool _iepe;
        /// <summary>
        /// With its value of 1, the IEPE branch of GetMv reduces to adding 12500 to the millivolt
        /// value.
        /// </summary>
        private int IEPESCALE = 1;
		public double UserOffsetEU
		{
			get { return _userOffsetEU; }
			set { _userOffsetEU = value; }
		}
        #region Equation to Equate EU, MV, ADC, and ComputedZero
        /// <summary>
		/// Despite it imposing its own method of determining a zero/window_average_adc, the data scaler needs to know the linearization equation.
        /// </summary>
        public void SetLinearizationFormula(LinearizationFormula equation)
        {
            // Stored by reference. SetIRTraccZeros later writes MVAt0MM into this same object, and
            // GetEU uses the formula only while it is non-null and IsValid returns true.
            _linearizationEquation = equation;
        }
        /// <summary>
        /// Used in the TSR Reset
        /// </summary>
        public LinearizationFormula GetLinearizationFormula()
        {
            return _linearizationEquation;
        }

        private double AdcToEuScalingFactor
        {
            get 
            {
                try
                {
                    if (!_AdcToEuScalingFactor.HasValue)
                    {
                        // Example: ScaleFactorMv 0.01, MvPerEu 2, and proportional to a 5 V
                        // excitation gives 0.01 / (2 * 5) = 0.001 EU per count; IsInverted turns
                        // it into -0.001. ExcitationVoltage is read only when
                        // ProportionalToExcitation is true. A zero MvPerEu or excitation gives an
                        // infinite factor rather than an exception.
                        _AdcToEuScalingFactor = ScaleFactorMv / (ProportionalToExcitation ? MvPerEu * ExcitationVoltage : MvPerEu) * (IsInverted ? -1 : 1);
                    }
                    return _AdcToEuScalingFactor.Value;
                }
                catch (Exception ex)
                {
                    // Wraps any failure, including InvalidExcitationVoltageException, so callers
                    // see this outer exception with the original one as its inner exception.
                    throw new Utilities.Exceptional.Exception("encountered problem computing ADC->EU scaling factor", ex);
                }
            }
        }

		private double AdcToMvScalingFactor
		{
			get
			{
				try
				{
					if (!_AdcToMvScalingFactor.HasValue)
					{
						// Depends only on ScaleFactorMv, so only that setter clears it. The factor
						// leaves out the zero offsets and the IEPE shift that GetMv applies.
						_AdcToMvScalingFactor = ScaleFactorMv;
					}
					return _AdcToMvScalingFactor.Value;
				}
				catch (Exception ex)
				{
					throw new Utilities.Exceptional.Exception("encountered problem computing ADC->MV scaling factor", ex);
				}
			}
		}

        private double ScaleFactorMv
        {
            get { return _ScaleFactorMv.Value; }
            set
            {
                _ScaleFactorMv.Value = value;
                // Both cached factors are built from this value, so both are cleared.
                _AdcToEuScalingFactor = null;
                _AdcToMvScalingFactor = null;
            }
        }

        /// <summary>
        /// Used in the TSR Reset.
        /// </summary>
        public void SetScaleFactorMv(double value)
        {
            ScaleFactorMv = value;
        }

        /// <summary>
        /// Used in the TSR Reset.
        /// </summary>
        public double GetScaleFactorMv()
        {
            return ScaleFactorMv;
        }

        private double MvPerEu
        {
            get { return _MvPerEu.Value; }
            set
            {
                _MvPerEu.Value = value;
                _AdcToEuScalingFactor = null;
            }
        }

        /// <summary>
        /// Used in the TSR Reset.
        /// </summary>
        public void SetMvPerEu(double value)
        {
            MvPerEu = value;
        }

        /// <summary>
        /// Used in the TSR Reset.
        /// </summary>
        public double GetMvPerEu()
        {
            return MvPerEu;
        }

        public bool ProportionalToExcitation
        {
            get { return _ProportionalToExcitation.Value; }
            set
            {
                _ProportionalToExcitation.Value = value;
                _AdcToEuScalingFactor = null;
            }
        }

        public double ExcitationVoltage
        {
            get 
            {
                try
                {
					// Sources are tried in order: a stored factory value, then a measured value,
					// then the magnitude tagged on the nominal enum option. Example: with the
					// factory value unset and 4.98 measured, the result is 4.98; with neither set
					// and Volt10 nominal, it is 10.
					if (_FactoryExcitationVoltage.IsInitialized)
					{
						return FactoryExcitationVoltage;
					}
					else if (_MeasuredExcitationVoltage.IsInitialized)
					{
						return MeasuredExcitationVoltage;
					}
					else
					{
						return Test.Module.Channel.Sensor.GetExcitationVoltageMagnitudeFromEnum(NominalExcitationVoltage);
					}
                }
                catch (Exception ex)
                {
                    throw new Utilities.Exceptional.Exception("encountered problem determining excitation voltage", ex);
                }
            }
        }

        public Test.Module.Channel.Sensor.ExcitationVoltageOption NominalExcitationVoltage
        {
            get
            {
                if (_NominalExcitationVoltage.Value == Test.Module.Channel.Sensor.ExcitationVoltageOption.Undefined)
                {
                    // The check happens on read; the setter below accepts Undefined without
                    // complaint.
                    throw new DataScaler.InvalidExcitationVoltageException("cannot use undefined excitation voltage to calculate scaling factor");
                }
                return (_NominalExcitationVoltage.Value);
            }
            set
            {
                _NominalExcitationVoltage.Value = value;
                _AdcToEuScalingFactor = null;
            }

        }

		public bool FactoryExcitationVoltageValid
		{
			get { return _FactoryExcitationVoltage.IsInitialized; }
		}

		public double FactoryExcitationVoltage
		{
			get { return _FactoryExcitationVoltage.Value; }
			set 
			{ 
				// Zero or a negative value uninitializes the factory voltage, so ExcitationVoltage
				// falls back to the measured or nominal source. The cache is cleared in either
				// case.
				if (0 < value) 
				{ 
					_FactoryExcitationVoltage.Value = value; 
				} 
				else
				{
					_FactoryExcitationVoltage.UnInitialize();
				}
				_AdcToEuScalingFactor = null;
			}
		}

		public bool MeasuredExcitationVoltageValid
		{
			get { return _MeasuredExcitationVoltage.IsInitialized; }
		}

		public double MeasuredExcitationVoltage
		{
			get { return _MeasuredExcitationVoltage.Value; }
			// Unlike FactoryExcitationVoltage, the value is stored without a positivity check.
			set { _MeasuredExcitationVoltage.Value = value; _AdcToEuScalingFactor = null; }
		}

        public bool IsInverted
        {
            get { return _IsInverted.Value; }
            set { _IsInverted.Value = value; _AdcToEuScalingFactor = null; }
        }

        private double InitialEU
        {
            get
            {
                // Reads as 0 until a value has been stored, so an unset initial offset adds
                // nothing in GetEU.
                return _initialEU.IsValueInitialized ? _initialEU.Value : 0;
            }
            set
            {
                _initialEU.Value = value;
            }
        }
        /// <summary>
        /// Used as part of the TSR Reset
        /// </summary>
        public void SetInitialEU(double dValue)
        {
            this.InitialEU = dValue;
        }
        public double GetEU(Int16 adc)
        {
            return GetEU(Convert.ToDouble(adc));
        }
        public double GetEU(double adc)
        {
            // The linearized path applies the inversion sign after linearizing, while the linear
            // path carries the sign inside AdcToEuScalingFactor.
            if (_linearizationEquation != null && _linearizationEquation.IsValid())
            {
                var linearizedEU = _linearizationEquation.GetLinearizedValue(GetMv(adc), ExcitationVoltage) * (IsInverted ? -1 : 1);
                // The zero level goes through the same GetMv and formula, so the result is
                // relative to the data zero in EU rather than in counts.
                var linearizedZeroLevelEU = _linearizationEquation.GetLinearizedValue(GetMv(DataZeroLevelADC), ExcitationVoltage) * (IsInverted ? -1 : 1);
                // A zero level that the formula turns into NaN or infinity is treated as 0 EU. The
                // sample's own linearized value is not checked.
                if ((double.IsNaN(linearizedZeroLevelEU)) || (double.IsNegativeInfinity(linearizedZeroLevelEU)) || double.IsPositiveInfinity(linearizedZeroLevelEU))
                {
                    linearizedZeroLevelEU = 0;
                }
                return linearizedEU - linearizedZeroLevelEU + InitialEU + UserOffsetEU;
            }
            else
            {
                // Example: adc 1200, DataZeroLevelADC 200, factor 0.001, InitialEU 0.5 and
                // UserOffsetEU 0 give 1000 * 0.001 + 0.5 = 1.5 EU.
                return ((adc - DataZeroLevelADC) * AdcToEuScalingFactor) + InitialEU + UserOffsetEU;
            }
        }

		#endregion

		#region GetMV(DataZero) is to convert Adc to Mv


		private Int32 ZeroMvInADC
		{
			get { return _zeroMvInADC.Value; }
			set { _zeroMvInADC.Value = value; }
		}

        /// <summary>
        /// Used in the TSR Reset
        /// </summary>
		public void SetZeroMvInADC(Int32 adc)
		{
			ZeroMvInADC = adc;
		}

        /// <summary>
        /// Used in the TSR Reset
        /// </summary>
        public void SetZeroMvInADC(double adc)
        {
            // NaN becomes 0. Otherwise Convert.ToInt32 rounds to the nearest integer, with halves
            // going to even so 2.5 becomes 2. A value outside the Int32 range throws
            // OverflowException, which is also mapped to 0.
            if (double.IsNaN(adc))
            {
                ZeroMvInADC = 0;
            }
            else
            {
                try
                {
                    ZeroMvInADC = Convert.ToInt32(adc);
                }
                catch (Exception)
                {
                    ZeroMvInADC = 0;
                }
            }
        }

		private Int32 WindowAverageADC
		{
			get { return _windowAverageADC.Value; }
			set { _windowAverageADC.Value = value; }
		}

        /// <summary>
        /// Used in the TSR Reset.
        /// </summary>
		public void SetWindowAverageADC(Int32 adc)
		{
            WindowAverageADC = adc;
		}

        /// <summary>
        /// Used in the TSR Reset.
        /// </summary>
        public void SetWindowAverageADC(double adc)
        {
            // Uses the same NaN, rounding and out-of-range handling as SetZeroMvInADC(double).
            if (double.IsNaN(adc))
            {
                WindowAverageADC = 0;
            }
            else
            {
                try
                {
                    WindowAverageADC = Convert.ToInt32(adc);
                }
                catch (Exception)
                {
                    WindowAverageADC = 0;
                }
            }
        }

        private Int32 RemovedADC
        {
            get { return _removedADC.Value; }
            set { _removedADC.Value = value; }
        }

        /// <summary>
        /// Used in the TSR Reset
        /// </summary>
        public void SetRemovedADC(Int32 adc)
        {
            RemovedADC = adc;
        }

        /// <summary>
        /// Used in the TSR Reset
        /// </summary>
        public void SetRemovedADC(double adc)
        {
            if (double.IsNaN(adc))
            {
                RemovedADC = 0;
            }
            else
            {
                try
                {
                    RemovedADC = Convert.ToInt32(adc);
                }
                catch (Exception)
                {
                    // When conversion fails, RemovedADC keeps its previous value rather than being
                    // reset to 0 as in the other double setters.
                    ;
                }
            }
        }

		/// <summary>
		/// Both getters compute the factor and cache it on first call. The EU one can throw when
		/// the excitation voltage cannot be resolved.
		/// </summary>
		public double GetAdcToEuScalingFactor()
        {
            return AdcToEuScalingFactor;
        }
        public double GetAdcToMvScalingFactor()
        {
			return AdcToMvScalingFactor;
        }

        /// <summary>
        /// Gets/sets the 'data zero-level' ADC value.
        /// </summary>
        private Int16 DataZeroLevelADC
        {
            get 
            {
                // Reads as 0 until a value is stored, so by default the zero level subtracts
                // nothing.
                return _dataZeroLevelADC.IsValueInitialized ? _dataZeroLevelADC.Value : (Int16)0;
            }
            set
            {
                _dataZeroLevelADC.Value = value;
            }
        }
		/// <summary>
		/// Used in the TSR reset
		/// </summary>
        public void SetDataZeroLevelADC(Int16 value)
        {
            DataZeroLevelADC = value;
        }


		public double GetMv(Int16 adc)
		{
			return GetMv(Convert.ToDouble(adc));
		}

        public bool IEPE
        {
            get
            {
                return _iepe;
            }
            set
            {
                _iepe = value;
            }
        }

        public double GetMv(double adc)
        {
            // Example: adc 1000, RemovedADC 50, ZeroMvInADC 30 and ScaleFactorMv 0.01 give (1000 +
            // 50 - 30) * 0.01 = 10.2 mV.
            var mv = (adc + RemovedADC - ZeroMvInADC) * ScaleFactorMv;
            // In IEPE mode the value is divided by 1000, shifted by 12.5 and multiplied back. So
            // 10.2 mV becomes (0.0102 + 12.5) * 1000 = 12510.2.
            return IEPE ? (mv * IEPESCALE / 1000 + 12.5) * 1000 : mv;
        }
        #endregion

        #region Getting The Three Zeros IR-Tracc
        /// <summary>
        /// Assumes that an AverageAdcOverTheCalWindow is being provided for one signal, and the diagnostis ADC for another. At the end, it uses either,
        /// depending on what is in the IRTracc Equation.
        /// The assumption here is that SetWindowAverageADC and SetRemovedADC would not have been called. Thus the ZeroMVInADC would be 0. 
        /// Therefore the GetMv(double) simply calculates: a - 0 * ScaleFactor. Thus it is the AverageOverTime or diagnostics ADC * Scale factor.
        /// </summary>
        public void SetIRTraccZeros(double averageOverTime, double diagnosticADC)
        {
            // Logs the raw inputs through System.Diagnostics.Trace before any conversion.
            Trace.WriteLine("SetIRTraccZeros(" + averageOverTime + ", " + diagnosticADC + ")");
            if (_linearizationEquation != null)
            {
                // Only the two IR-Tracc styles are handled. Any other style, or a null formula,
                // leaves MVAt0MM unchanged.
                switch (_linearizationEquation.Style)
                {
                    case LinearizationFormula.Styles.IRTraccDiagnosticsZero:
                        // GetMv applies the current RemovedADC, ZeroMvInADC and IEPE setting, so
                        // their state at call time affects the stored zero.
                        _linearizationEquation.MVAt0MM = GetMv(diagnosticADC);
                        break;
                    case LinearizationFormula.Styles.IRTraccAverageOverTime:
                        // A NaN average falls back to the diagnostics count.
                        if (double.IsNaN(averageOverTime))
                        {
                            _linearizationEquation.MVAt0MM = GetMv(diagnosticADC);
                        }
                        else
                        {
                            _linearizationEquation.MVAt0MM = GetMv(averageOverTime);
                        }
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Thrown when attempting to get scaling factor using undefined excitation voltage.
        /// </summary>
        public class InvalidExcitationVoltageException : Utilities.Exceptional.Exception
        {
            public InvalidExcitationVoltageException() { }
            public InvalidExcitationVoltageException(string msg) : base(msg) { }
            public InvalidExcitationVoltageException(string msg, Exception innerEx) : base(msg, innerEx) { }
            /// <summary>
            /// Serialization constructor that passes the stored state on to the base exception.
            /// </summary>
            protected InvalidExcitationVoltageException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
                : base(info, context) { }
        }
	}
}
