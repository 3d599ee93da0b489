/*
 * Checks how LinearizationFormula evaluates each style, its round trip through the serialize
 * string and the copy constructor, and how empty or malformed strings are handled.
 */
using System;
using Xunit;

namespace RALMEDEX.DAS.Concepts.Tests
{
    public class LinearizationFormulaTests
    {
        /// <summary>
        /// Builds a formula of the given style from its multiplier, its zero in mV and its
        /// exponent.
        /// </summary>
        private static LinearizationFormula Formula(LinearizationFormula.Styles style, double mmPerMV, double mvAt0MM, double exponent)
        {
            LinearizationFormula formula = new LinearizationFormula();
            formula.Style = style;
            formula.MMPerMV = mmPerMV;
            formula.MVAt0MM = mvAt0MM;
            formula.LinearizationExponent = exponent;
            return formula;
        }

        [Fact]
        public void GetLinearizedValueEvaluatesEachStyle()
        {
            LinearizationFormula manual = new LinearizationFormula();
            manual.Style = LinearizationFormula.Styles.IRTraccManual;
            manual.Slope = 2;
            manual.Intercept = 1;
            Assert.Equal(2.0, manual.GetLinearizedValue(5000, 0));  // (5 V - 1) / 2

            // With an exponent of 1 the value is the multiplier times the input in volts, minus
            // the multiplier times the zero in volts: 10 * 3 - 10 * 1 = 20.
            Assert.Equal(20.0, Formula(LinearizationFormula.Styles.IRTraccDiagnosticsZero, 10, 1000, 1).GetLinearizedValue(3000, 0));
            // The ZeroMMmV style gives 10 * 3 - 10 * 2 = 10 from the same kind of terms.
            Assert.Equal(10.0, Formula(LinearizationFormula.Styles.IRTraccZeroMMmV, 10, 2000, 1).GetLinearizedValue(3000, 0));
            Assert.Equal(87.5, Formula(LinearizationFormula.Styles.IRTraccAverageOverTime, 10, 500, 2).GetLinearizedValue(3000, 0)); // 10 * 3^2 - 10 * 0.5^2
            // a zero that gives infinity is left out: 10 * (2 V)^-1
            Assert.Equal(5.0, Formula(LinearizationFormula.Styles.IRTraccDiagnosticsZero, 10, 0, -1).GetLinearizedValue(2000, 0));

            LinearizationFormula polynomial = new LinearizationFormula();
            polynomial.Style = LinearizationFormula.Styles.Polynomial;
            polynomial.PolynomialCoefficients = new double[] { 1, 2 };
            polynomial.PolynomialExponents = new double[] { 0, 1 };
            Assert.Equal(4001.0, polynomial.GetLinearizedValue(10000, 5)); // 1 + 2 * (10000 mV / 5 V)
        }

        [Fact]
        public void EachStyleSurvivesTheSerializeStringAndTheCopy()
        {
            // Each string is the style name, an underscore, and the numbers joined by x.
            // Polynomial terms are coefficient-x-exponent pairs separated by commas.
            foreach (string text in new[] { "IRTraccManual_2x-1.5x1", "IRTraccDiagnosticsZero_10x-0.5", "IRTraccZeroMMmV_12.5x300x-0.5",
                                            "IRTraccAverageOverTime_7x2", "Polynomial_1.5x0,-2x1" })
            {
                LinearizationFormula formula = new LinearizationFormula();
                formula.FromSerializeString(text);
                Assert.True(formula.IsValid());
                // Serializing a copy must give back the exact text, so the copy constructor has to
                // keep every field that the string carries.
                Assert.Equal(text, new LinearizationFormula(formula).ToSerializeString());
            }
            LinearizationFormula reloaded = new LinearizationFormula();
            reloaded.FromSerializeString("Polynomial_1.5x0,-2x1");
            // Loading a second string replaces the polynomial terms rather than adding to them.
            reloaded.FromSerializeString("Polynomial_3x1");
            Assert.Equal("Polynomial_3x1", reloaded.ToSerializeString());
        }

        [Fact]
        public void EmptyOrOneReadsAsNotValidAndAStringWithoutAnUnderscoreIsRefused()
        {
            foreach (string text in new[] { "", "1" })
            {
                LinearizationFormula formula = new LinearizationFormula();
                // Marking the formula valid first shows that loading these strings clears the
                // flag.
                formula.MarkValid(true);
                formula.FromSerializeString(text);
                Assert.False(formula.IsValid());
                Assert.Equal("", formula.ToSerializeString());
            }
            // A string with no underscore is refused with NotSupportedException directly, not
            // wrapped in Exceptional.Exception.
            Assert.Throws<NotSupportedException>(() => new LinearizationFormula().FromSerializeString("Polynomial"));
        }
    }
}
