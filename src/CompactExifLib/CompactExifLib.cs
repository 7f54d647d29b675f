/*
 * Converts between EXIF-style rational numbers and decimals, and between degree-minute-second
 * coordinates and signed decimal degrees. ExifRational keeps the sign in a separate flag and
 * stores numerator and denominator as unsigned magnitudes. Its FromDecimal picks a power-of-ten
 * denominator and then strips shared trailing zeros. GeoCoordinate encodes the sign as a cardinal
 * letter, where S or W means negative.
 */
using System;

namespace CompactExifLib
{
    //
    //Rational number type for EXIF
    //
    public struct ExifRational
    {
        public uint Numer;      //numerator/Unsigned
        public uint Denom;      //denominator/Unsigned
        public bool Sign;       //True:Minus/False:Plus

        public ExifRational(int _Numer, int _Denom)
        {
            if (_Numer < 0)
            {
                Numer = (uint)(-_Numer);
                Sign = true;
            }
            else
            {
                Numer = (uint)_Numer;
                Sign = false;
            }
            // A negative denominator flips the sign again, so (-3, -4) gives 3/4 with Sign false.
            if (_Denom < 0)
            {
                Denom = (uint)(-_Denom);
                Sign = !Sign;
            }
            else
            {
                Denom = (uint)_Denom;
            }
        }

        public ExifRational(uint _Numer, uint _Denom, bool _Sign = false)
        {
            Numer = _Numer;
            Denom = _Denom;
            Sign = _Sign;
        }

        #region Public Member
        //
        //Minus
        //
        public bool IsNegative()
        {
            // A zero numerator with Sign set counts as neither negative nor positive, so ToString
            // prints it without a minus.
            return ((Sign == true) && (Numer != 0));
        }

        //
        //Plus
        //
        public bool IsPositive()
        {
            return ((Sign == false) && (Numer != 0));
        }

        //
        //0 or not
        //
        public bool IsZero()
        {
            return (Numer == 0);
        }

        //
        //Valid only if Denom is not 0
        //
        public bool IsValid()
        {
            return (Denom != 0);
        }

        //
        //To String
        //
        public string ToString()
        {
            string Str;
            if ((IsNegative()))
            {
                Str = "-";
            }
            else
            {
                Str = "";
            }

            return Str + Numer + "/" + Denom;
        }
        #endregion

        #region Shared Member
        //
        //Convert To 10
        // A/B -> C
        //
        public static decimal ToDecimal(ExifRational Value)
        {
            decimal DecValue;
            // A zero denominator makes the decimal division throw DivideByZeroException; IsValid
            // tests for that case.
            DecValue = (decimal)Value.Numer / (decimal)Value.Denom;
            if (Value.Sign)
            {
                DecValue = -DecValue;
            }
            return DecValue;
        }

        //
        //Convert From 10 
        // C -> A/B
        //
        public static ExifRational FromDecimal(decimal Value)
        {
            ExifRational RtnValue = new ExifRational();
            uint Denom = 1;
            decimal AbsValue;

            //
            //Plus/Minus
            //
            if (Value >= 0)
            {
                AbsValue = Value;     
                RtnValue.Sign = false;
            }
            else
            {
                AbsValue = -Value;    
                RtnValue.Sign = true;
            }
            
            //
            //Decimal point
            //
            if (AbsValue >= 1000000000)
            {
                // Values of one billion or more keep no fraction: they are rounded half up to an
                // integer over 1, and anything above uint.MaxValue (4294967295) throws.
                AbsValue = decimal.Truncate(AbsValue + (decimal)0.5);

                if (AbsValue <= uint.MaxValue)
                {
                    RtnValue.Numer = (uint)AbsValue;
                }
                else
                {
                    throw new OverflowException();
                }
            }
            else
            {
                // Each pass moves one decimal digit into the numerator: 3.25 becomes 32.5 over 10,
                // then 325 over 100, which is whole, so the loop ends.
                while (AbsValue != decimal.Truncate(AbsValue))
                {
                    decimal TmpNumer;
                    TmpNumer = AbsValue * 10;
                    // Stops before the denominator would pass 10^9 or the rounded numerator would
                    // reach 10^9, keeping both within uint. Any digits left over are rounded half
                    // up below.
                    if  ((Denom > 100000000) || (decimal.Truncate(TmpNumer + (decimal)0.5) >= 1000000000))
                    {
                        break;
                    }

                    AbsValue = TmpNumer;
                    Denom = Denom * 10;
                }

                RtnValue.Numer = (uint)decimal.Truncate(AbsValue + (decimal)0.5);
            }

            RtnValue.Denom = Denom;

            //
            //Omit
            //
            while ((RtnValue.Denom >= 10) && (RtnValue.Numer % 10) == 0)
            {
                RtnValue.Numer /= 10;
                RtnValue.Denom /= 10;
            }

            return RtnValue;
        }
        #endregion
    }


    //
    //Geo Cordinate type for EXIF
    //
    public struct GeoCoordinate
    {
        public decimal Degree;          //Deg
        public decimal Minute;          //Minute
        public decimal Second;          //Second
        public char CardinalPoint;		//Cardinal Point

        #region Shared Member
        //
        //Convert to 10
        // DegMinSec -> C
        //
        public static decimal ToDecimal(GeoCoordinate Value)
        {
            decimal TenValue;

            // Example: 12° 30' 36" N gives 12 + 0.5 + 0.01 = 12.51. Any cardinal letter other than
            // S or W leaves the value positive.
            TenValue = Value.Degree + (Value.Minute / 60) + (Value.Second / 3600);

            if ((Value.CardinalPoint == 'S') || (Value.CardinalPoint == 'W'))
            {
                TenValue = - TenValue;
            }

            return TenValue;
        }

        //
        //Convert From 10 
        //
        public static GeoCoordinate FromDecimal(decimal Value, bool IsLatitude)
        {
            GeoCoordinate RtnValue = new GeoCoordinate();
            decimal RemainValue;

            //
            //Cardinal Point, Plus/Minus
            //
            if (Value >= 0)
            {
                // Zero is treated as positive, so it gets N or E.
                RtnValue.CardinalPoint = (IsLatitude == true) ? 'N' : 'E';
                RemainValue = Value;
            }
            else
            {
                RtnValue.CardinalPoint = (IsLatitude == true) ? 'S' : 'W';
                RemainValue = -Value;
            }

            //
            //Deg
            //
            RtnValue.Degree = decimal.Truncate(RemainValue);

            //
            //Minutes, Seconds
            //
            RemainValue = (RemainValue - RtnValue.Degree) * 60;

            // Tracing -12.51 as a latitude gives S and 12 degrees; 0.51 × 60 = 30.6 gives 30
            // minutes, and 0.6 × 60 gives 36 seconds. Only the seconds keep a fraction.
            RtnValue.Minute = decimal.Truncate(RemainValue);
            RtnValue.Second = (RemainValue - RtnValue.Minute) * 60;

            return RtnValue;
        }
        #endregion
    }
}
