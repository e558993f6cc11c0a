// Stand-in for GreatFriends.ThaiBahtText: an amount of money in Thai words, baht and satang,
// in the forms the program calls.
using System;
using System.Text;

namespace GreatFriends.ThaiBahtText
{
    /// <summary>Where a 1 in the units place is read "เอ็ด".</summary>
    public enum UsesEt
    {
        /// <summary>Only after a tens digit: 11 สิบเอ็ด, 101 หนึ่งร้อยหนึ่ง.</summary>
        TensOnly,
        /// <summary>After any higher digit: 101 หนึ่งร้อยเอ็ด.</summary>
        Use
    }

    public enum Unit
    {
        Baht
    }

    public static class ThaiBahtTextUtil
    {
        private static readonly string[] Digits = { "ศูนย์", "หนึ่ง", "สอง", "สาม", "สี่", "ห้า", "หก", "เจ็ด", "แปด", "เก้า" };
        private static readonly string[] Places = { "", "สิบ", "ร้อย", "พัน", "หมื่น", "แสน" };

        public static string ThaiBahtText(this decimal amount, UsesEt usesEt = UsesEt.TensOnly, Unit unit = Unit.Baht, int decimalPlaces = 2, bool appendBahtOnly = true)
        {
            amount = Math.Round(Math.Abs(amount), decimalPlaces, MidpointRounding.AwayFromZero);
            long baht = (long)Math.Floor(amount);
            long satang = (long)Math.Round((amount - baht) * 100, MidpointRounding.AwayFromZero);
            var text = new StringBuilder();
            if (baht > 0 || satang == 0)
            {
                text.Append(baht == 0 ? Digits[0] : Words(baht, usesEt)).Append("บาท");
            }
            if (satang > 0)
            {
                text.Append(Words(satang, usesEt)).Append("สตางค์");
            }
            else if (appendBahtOnly)
            {
                text.Append("ถ้วน");
            }
            return text.ToString();
        }

        /// <summary>The words of a whole number above zero, by groups of a million.</summary>
        private static string Words(long number, UsesEt usesEt)
        {
            var million = number / 1000000;
            var digits = (number % 1000000).ToString();
            var text = million > 0 ? Words(million, usesEt) + "ล้าน" : "";
            bool tens = digits.Length > 1 && digits[digits.Length - 2] != '0';
            for (int i = 0; i < digits.Length; i++)
            {
                int digit = digits[i] - '0';
                int place = digits.Length - 1 - i;
                if (digit == 0) continue;
                if (place == 1 && digit == 2) text += "ยี่";
                else if (place == 0 && digit == 1 && (usesEt == UsesEt.Use ? number > 1 : tens)) text += "เอ็ด";
                else if (place != 1 || digit != 1) text += Digits[digit];
                text += Places[place];
            }
            return text;
        }
    }
}
