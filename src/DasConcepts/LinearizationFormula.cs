/*
 * Converts a millivolt reading into engineering units using one of five styles, each driven by its
 * own subset of the stored parameters, and round-trips those parameters through a text form.
 * GetLinearizedValue scales the input to volts and applies LinearizationExponent before
 * dispatching on Style to a private evaluator. ToSerializeString writes "Style_params", with
 * numbers joined by 'x' and polynomial terms separated by ','. FromSerializeString parses that
 * form back, sets Style and the matching parameters, and marks the formula valid. The validity
 * flag gates only serialization, not evaluation.
 */
using RALMEDEX.Utilities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace RALMEDEX.DAS.Concepts
{
    public class LinearizationFormula
    {
        public LinearizationFormula()
        {
        }

        /// <summary>
        /// Copies every field; the coefficient and exponent lists go into new lists, so later edits
        /// to either formula's polynomial terms do not reach the other.
        /// </summary>
        public LinearizationFormula(LinearizationFormula copy)
        {
            _bIsValid = copy._bIsValid;
            _coefficients = new System.Collections.Generic.List<double>(copy._coefficients);
            _exponents = new System.Collections.Generic.List<double>(copy._exponents);
            _intercept = copy.Intercept;
            _linearizationExponent = copy._linearizationExponent;
            _mmPerMV = copy._mmPerMV;
            _mvAt0MM = copy._mvAt0MM;
            _slope = copy._slope;
            _style = copy._style;
        }

        /// <summary>
        /// Set by MarkValid or by a successful FromSerializeString; while it is false,
        /// ToSerializeString returns an empty string. GetLinearizedValue ignores it.
        /// </summary>
        private bool _bIsValid = false;

        public bool IsValid()
        {
            return (_bIsValid);
        }

        public void MarkValid(bool bValid)
        {
            _bIsValid = bValid;
        }
        #region public methods

        /// <summary>
        /// Serialized by name and parsed back case-insensitively through Enum.Parse, which also
        /// accepts a numeric string such as "4" for Polynomial.
        /// </summary>
        public enum Styles
        {
            IRTraccManual = 0,
            IRTraccDiagnosticsZero = 1,
            IRTraccZeroMMmV = 2,
            IRTraccAverageOverTime = 3,
            Polynomial = 4
        }


        /// <summary>
        /// A new instance evaluates as DiagnosticsZero until Style is set or parsed.
        /// </summary>
        Styles _style = Styles.IRTraccDiagnosticsZero;

        public Styles Style
        {
            get { return _style; }
            set { _style = value; }
        }



        /// <summary>
        /// The default of 1.0 leaves values unchanged under Math.Pow.
        /// </summary>
        double _linearizationExponent = 1.0;

        public double LinearizationExponent
        {
            get { return _linearizationExponent; }
            set { _linearizationExponent = value; }
        }
        double _mmPerMV = 0.0;

        public double MMPerMV
        {
            get { return _mmPerMV; }
            set { _mmPerMV = value; }
        }
        double _mvAt0MM = 0.0;

        public double MVAt0MM
        {
            get { return _mvAt0MM; }
            set { _mvAt0MM = value; }
        }
        double _slope = 0.0;

        public double Slope
        {
            get { return _slope; }
            set { _slope = value; }
        }
        double _intercept = 0.0;

        public double Intercept
        {
            get { return _intercept; }
            set { _intercept = value; }
        }
        /// <summary>
        /// Paired by index: term i is coefficient i times the base raised to exponent i. Any extra
        /// entries in the longer list are ignored by both evaluation and serialization.
        /// </summary>
        List<double> _coefficients = new System.Collections.Generic.List<double>();
        List<double> _exponents = new System.Collections.Generic.List<double>();


        /// <summary>
        /// Divides the millivolt input by 1000 and raises it to LinearizationExponent, so every
        /// evaluator receives volts to that power: 500 mV with exponent 2 becomes 0.5, then 0.25. A
        /// negative input with a non-integer exponent yields NaN from Math.Pow, and that NaN flows
        /// through the chosen style. Only Polynomial uses excitation. A Style value outside the
        /// enum throws NotSupportedException.
        /// </summary>
        public double GetLinearizedValue(double input, double excitation)
        {
            input /= 1000.0; // convert from mV to V
            input = Math.Pow(input, LinearizationExponent);
            switch (Style)
            {
                case Styles.IRTraccDiagnosticsZero:
                    return (GetEUDiagnosticsZero(input));
                case Styles.IRTraccManual:
                    return (GetEUIRTraccManual(input));
                case Styles.IRTraccZeroMMmV:
                    return (GetEUZeroMMmV(input));
                case Styles.IRTraccAverageOverTime:
                    return GetEUAverageOverTime(input);
                case Styles.Polynomial:
                    return (GetEUPolynomial(input, excitation));
                default:
                    throw new NotSupportedException("unknown format: " + Style.ToString());
            }
        }
        /// <summary>
        /// Inverts a straight line: input 0.25 with Intercept 0.05 and Slope 0.02 gives (0.25 -
        /// 0.05) / 0.02 = 10. A zero Slope gives infinity or NaN rather than an exception, since
        /// this is double division.
        /// </summary>
        private double GetEUIRTraccManual(double volts)
        {
            return ((volts - Intercept) / Slope);
        }
        /// <summary>
        /// Scales the input and subtracts a zero offset: MVAt0MM turned into volts and raised to
        /// the same exponent, so it matches the input. With MMPerMV 100, MVAt0MM 100, exponent 1
        /// and input 0.25, the result is 25 - 10 = 15. If the offset becomes NaN or infinite, for
        /// example a negative MVAt0MM with exponent 0.5, it is dropped and the result is just input
        /// times MMPerMV.
        /// </summary>
        private double GetEUZeroMMmV(double volts)
        {
            double volts0 = MVAt0MM / 1000.0;
            volts0 = Math.Pow(volts0, LinearizationExponent);
            if (double.IsNaN(volts0) || double.IsNegativeInfinity(volts0) || double.IsPositiveInfinity(volts0))
            {
                return (volts * MMPerMV);
            }
            else
            {
                return (volts * MMPerMV - (MMPerMV * volts0));
            }
        }
        /// <summary>
        /// Multiplies back to millivolts, so with exponent 1 this is the original reading. It then
        /// divides by excitation, with gain fixed at 1, and sums coefficient times value to the
        /// exponent over each pair. Example: 250 mV at excitation 5 gives 50, and coefficients [1,
        /// 0.5] with exponents [0, 1] give 1 + 25 = 26. Zero excitation makes the value infinite or
        /// NaN; with no terms the result is 0.
        /// </summary>
        private double GetEUPolynomial(double volts, double excitation)
        {
            double mv = volts * 1000.0;
            double analog_gain = 1.0; // no accel has gain.
            mv /= (analog_gain * excitation);
            double eu = 0.0;
            for (int i = 0; i < _coefficients.Count && i < _exponents.Count; i++)
            {
                eu += _coefficients[i] * Math.Pow(mv, _exponents[i]);
            }
            return (eu);
        }
        /// <summary>
        /// Same arithmetic as the ZeroMMmV style, but MVAt0MM is not in this style's serialized
        /// form, so the offset uses whatever MVAt0MM currently holds. At its default of 0 with a
        /// positive exponent, the offset is 0.
        /// </summary>
        private double GetEUDiagnosticsZero(double volts)
        {
            double volts0 = MVAt0MM / 1000.0;
            volts0 = Math.Pow(volts0, LinearizationExponent);
            if (double.IsNaN(volts0) || double.IsPositiveInfinity(volts0) || double.IsNegativeInfinity(volts0))
            {
                return (volts * MMPerMV);
            }
            return (volts * MMPerMV - (MMPerMV * volts0));
        }
        /// <summary>
        /// Same computation as DiagnosticsZero; it also takes MVAt0MM from the current property
        /// value, because this style's serialized form omits it.
        /// </summary>
        private double GetEUAverageOverTime(double volts)
        {
            double val0 = MVAt0MM / 1000.0;
            val0 = Math.Pow(val0, LinearizationExponent);
            if (double.IsNaN(val0) || double.IsNegativeInfinity(val0) || double.IsPositiveInfinity(val0))
            {
                return (volts * MMPerMV);
            }
            return (volts * MMPerMV - MMPerMV * val0);
        }
        /// <summary>
        /// Returns an empty string while the formula is not valid. Otherwise it writes the style
        /// name, an underscore, then the style's parameters in invariant-culture form. Polynomial
        /// with coefficients [1.5, 2] and exponents [0, 1] gives "Polynomial_1.5x0,2x1".
        /// </summary>
        public string ToSerializeString()
        {
            if (false == _bIsValid)
            {
                return ("");
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("{0}_", Style.ToString());
            switch (Style)
            {
                case Styles.IRTraccDiagnosticsZero:
                    sb.Append(this.ToIRTraccDiagnosticZeroString());
                    break;
                case Styles.IRTraccManual:
                    sb.Append(this.ToIRTraccManualString());
                    break;
                case Styles.IRTraccZeroMMmV:
                    sb.Append(this.ToIRTraccZeroMMmVString());
                    break;
                case Styles.IRTraccAverageOverTime:
                    sb.Append(this.ToIRTraccAverageOverTimeString());
                    break;
                case Styles.Polynomial:
                    sb.Append(this.ToPolynomialString());
                    break;
                default:
                    throw new NotSupportedException("unknown type: " + Style.ToString());
            }
            return (sb.ToString());
        }
        /// <summary>
        /// Writes MMPerMV and LinearizationExponent joined by 'x', for example "12.5x1"; MVAt0MM is
        /// not included.
        /// </summary>
        public string ToIRTraccDiagnosticZeroString()
        {
            return (String.Format("{0}x{1}",
                MMPerMV.ToString(CultureInfo.InvariantCulture),
                LinearizationExponent.ToString(CultureInfo.InvariantCulture)));
        }
        /// <summary>
        /// Reads the first two 'x'-separated fields as MMPerMV and LinearizationExponent and
        /// ignores any further fields. Fewer than two fields throws NotSupportedException, and a
        /// field that is not a number throws from double.Parse. The writer uses the invariant
        /// culture, so text reads back reliably only with a culture that also treats '.' as the
        /// decimal point.
        /// </summary>
        public void FromIRTraccDiagnosticZeroString(string s, CultureInfo culture)
        {
            string[] parts = s.Split('x');
            if (parts.Length < 2)
            {
                throw new NotSupportedException("Invalid DiagnosticsZero format: " + s);
            }
            MMPerMV = double.Parse(parts[0], culture);
            LinearizationExponent = double.Parse(parts[1], culture);
        }
        /// <summary>
        /// Writes Slope, Intercept and LinearizationExponent in the same order
        /// FromIRTraccManualString reads them.
        /// </summary>
        public string ToIRTraccManualString()
        {
            return (String.Format("{0}x{1}x{2}",
                Slope.ToString(CultureInfo.InvariantCulture),
                Intercept.ToString(CultureInfo.InvariantCulture),
                LinearizationExponent.ToString(CultureInfo.InvariantCulture)));
        }
        /// <summary>
        /// Needs at least three fields. Properties are assigned one at a time, so a parse failure
        /// on a later field leaves the earlier ones already changed.
        /// </summary>
        public void FromIRTraccManualString(string s, CultureInfo culture)
        {
            string[] parts = s.Split('x');
            if (parts.Length < 3)
            {
                throw new NotSupportedException("Invalid IRTraccManual format: " + s);
            }
            Slope = double.Parse(parts[0], culture);
            Intercept = double.Parse(parts[1], culture);
            LinearizationExponent = double.Parse(parts[2], culture);
        }
        /// <summary>
        /// Writes MMPerMV, MVAt0MM and LinearizationExponent, the three values this style's
        /// evaluator uses.
        /// </summary>
        public string ToIRTraccZeroMMmVString()
        {
            return (String.Format("{0}x{1}x{2}",
                MMPerMV.ToString(CultureInfo.InvariantCulture),
                MVAt0MM.ToString(CultureInfo.InvariantCulture),
                LinearizationExponent.ToString(CultureInfo.InvariantCulture)));
        }
        /// <summary>
        /// Emits one coefficient-x-exponent item per pair, separated by commas and stopping at the
        /// shorter list; with no terms it returns an empty string.
        /// </summary>
        public string ToPolynomialString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _coefficients.Count && i < _exponents.Count; i++)
            {
                if (i > 0)
                    sb.Append(",");
                sb.AppendFormat("{0}x{1}", _coefficients[i].ToString(CultureInfo.InvariantCulture),
                                _exponents[i].ToString(CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Both accessors copy: the getter returns a fresh array and the setter builds a new list,
        /// so a held array cannot change the stored terms. Setting null throws from the List
        /// constructor.
        /// </summary>
        public double[] PolynomialCoefficients
        {
            get { return _coefficients.ToArray(); }
            set { _coefficients = new List<double>(value); }
        }

        public double[] PolynomialExponents
        {
            get { return _exponents.ToArray(); }
            set { _exponents = new List<double>(value); }
        }

        /// <summary>
        /// Same layout as the DiagnosticsZero string: MMPerMV, then LinearizationExponent.
        /// </summary>
        public string ToIRTraccAverageOverTimeString()
        {
            return (String.Format("{0}x{1}",
                MMPerMV.ToString(CultureInfo.InvariantCulture),
                LinearizationExponent.ToString(CultureInfo.InvariantCulture)));
        }

        public void FromIRTraccAverageOverTimeString(string s, CultureInfo culture)
        {
            string[] parts = s.Split('x');
            if (parts.Length < 2)
            {
                throw new NotSupportedException("Invalid IRTRaccAverageOverTime format: " + s);
            }
            MMPerMV = double.Parse(parts[0], culture);
            LinearizationExponent = double.Parse(parts[1], culture);
        }

        /// <summary>
        /// Reads MMPerMV, MVAt0MM and LinearizationExponent in the order ToIRTraccZeroMMmVString
        /// writes them; at least three fields are required.
        /// </summary>
        public void FromIRTraccZeroMMmVString(string s, CultureInfo culture)
        {
            string[] parts = s.Split('x');
            if (parts.Length < 3)
            {
                throw new NotSupportedException("Invalid IRTraccZeroMMmV format: " + s);
            }
            MMPerMV = double.Parse(parts[0], culture);
            MVAt0MM = double.Parse(parts[1], culture);
            LinearizationExponent = double.Parse(parts[2], culture);
        }
        /// <summary>
        /// Clears both lists first, then adds one pair for each comma item that splits into exactly
        /// two 'x' fields; other items are skipped without error. So "1x0,bad,2x1" keeps two terms,
        /// and an empty string leaves none. A number that fails to parse throws after the earlier
        /// terms were already added.
        /// </summary>
        public void FromPolynomialString(string s, CultureInfo culture)
        {
            _coefficients.Clear();
            _exponents.Clear();
            string[] polys = s.Split(',');
            foreach (string poly in polys)
            {
                string[] parts = poly.Split('x');
                if (2 == parts.Length)
                {
                    _coefficients.Add(double.Parse(parts[0], culture));
                    _exponents.Add(double.Parse(parts[1], culture));
                }
            }
        }
        /// <summary>
        /// Null or empty input, and the exact strings "1", "0" and "1 ", mark the formula invalid
        /// and leave every other field untouched. Otherwise the text needs an underscore; only the
        /// text before the first underscore and the text between the first and second are used.
        /// </summary>
        public void FromSerializeString(string s, CultureInfo culture)
        {
            if (String.IsNullOrEmpty(s))
            {
                _bIsValid = false;
                return;
            }

            if (s.Equals("1") || s.Equals("0") || s.Equals("1 "))
            {
                _bIsValid = false;
                return;
            }

            string[] parts = s.Split('_');
            if (parts.Length < 2)
            {
                throw new NotSupportedException("unsupported Linearization Formula Format");
            }
            // Style is assigned before the parameters are parsed, so if parsing then throws, Style
            // has changed while the valid flag keeps its earlier value. An unknown name makes
            // Enum.Parse throw ArgumentException; a number outside the enum, such as "7", parses
            // and reaches the default branch.
            Style = (Styles)Enum.Parse(typeof(Styles), parts[0], true);
            switch (Style)
            {
                case Styles.IRTraccDiagnosticsZero:
                    FromIRTraccDiagnosticZeroString(parts[1], culture);
                    // Valid is set only after the parameter parse returns without throwing.
                    _bIsValid = true;
                    break;
                case Styles.IRTraccManual:
                    FromIRTraccManualString(parts[1], culture);
                    _bIsValid = true;
                    break;
                case Styles.IRTraccZeroMMmV:
                    FromIRTraccZeroMMmVString(parts[1], culture);
                    _bIsValid = true;
                    break;
                case Styles.Polynomial:
                    FromPolynomialString(parts[1], culture);
                    _bIsValid = true;
                    break;
                case Styles.IRTraccAverageOverTime:
                    FromIRTraccAverageOverTimeString(parts[1], culture);
                    _bIsValid = true;
                    break;
                default:
                    throw new NotSupportedException("Unknown format: " + Style.ToString());
            }
        }
        /// <summary>
        /// Uses the invariant culture, matching the culture the To methods write with, so strings
        /// from ToSerializeString parse back without a culture mismatch.
        /// </summary>
        public void FromSerializeString(string s)
        {
            FromSerializeString(s, CultureInfo.InvariantCulture);
        }
        #endregion public methods
    }
}
