// Replaces the author's LR library for this program: Roman numerals.
using System.Text;

namespace LR.Mathematics.NumberTheory
    {
    public struct RomanNumber
        {
        #region RomanNumber

        static readonly int[]    values  = {1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1};
        static readonly string[] symbols = {"M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I"};

        readonly int value;

        RomanNumber (int value)
            {
            this.value = value;
            }

        public static explicit operator RomanNumber (int value)
            {
            return new RomanNumber (value);
            }

        public override string ToString ()
            {
            StringBuilder sb = new StringBuilder ();
            int rest = value;

            for (int i = 0; i < values.Length; i++)
                {
                for (; rest >= values [i]; rest -= values [i])
                    sb.Append (symbols [i]);
                }

            return sb.ToString ();
            }

        #endregion
        }
}
