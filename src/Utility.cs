using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Helpers for amounts and the player's level.
/// </summary>
public static class Utility
{
    const int WINS_PER_LEVEL = 10;

    /// <summary>Drops what follows the decimal point: "525.75" gives "525".</summary>
    public static string DeleteDecimals(string amount)
    {
        if (amount == null)
        {
            return "";
        }
        int point = amount.IndexOf('.');
        return point < 0 ? amount : amount.Substring(0, point);
    }

    /// <summary>An amount as the header shows it: whole units, thousands as K and millions as M ("1500" gives "1.5K").</summary>
    public static string ConvertAmountText(string amount)
    {
        double value;
        if (!double.TryParse(amount, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
        {
            return amount;
        }
        if (Math.Abs(value) >= 1000000)
        {
            return Math.Round(value / 1000000, 1).ToString(CultureInfo.InvariantCulture) + "M";
        }
        if (Math.Abs(value) >= 1000)
        {
            return Math.Round(value / 1000, 1).ToString(CultureInfo.InvariantCulture) + "K";
        }
        return ((long)value).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>[0] the level (one for every ten wins, from 1), [1] the wins into that level, [2] the wins a level takes.</summary>
    public static int[] GetUserLevel(PlayerProgressData progressData)
    {
        int wins = progressData == null || progressData.winMatches == null ? 0 : progressData.winMatches.Sum();
        return new int[] { wins / WINS_PER_LEVEL + 1, wins % WINS_PER_LEVEL, WINS_PER_LEVEL };
    }

    /// <summary>A password has at least 6 characters.</summary>
    public static bool IsValidPassword(string password)
    {
        return password != null && password.Length >= 6;
    }

    /// <summary>An e-mail id is name@domain.suffix, with no spaces and one '@'.</summary>
    public static bool IsValidEmailId(string emailId)
    {
        return emailId != null && Regex.IsMatch(emailId, "^[^@\\s]+@[^@\\s]+\\.[^@\\s]+$");
    }

    /// <summary>A bank account number is 9 to 18 digits.</summary>
    public static bool IsValidAccountNo(string accountNo)
    {
        return accountNo != null && Regex.IsMatch(accountNo, "^[0-9]{9,18}$");
    }

    /// <summary>An account holder name is letters and spaces, with at least one letter.</summary>
    public static bool IsValidAccountHolderName(string name)
    {
        return IsLettersAndSpaces(name);
    }

    /// <summary>An IFSC code is 4 letters, a '0' and 6 letters or digits (11 characters).</summary>
    public static bool IsValidIFSC(string ifsc)
    {
        return ifsc != null && Regex.IsMatch(ifsc, "^[A-Za-z]{4}0[A-Za-z0-9]{6}$");
    }

    /// <summary>A bank name is letters and spaces, with at least one letter.</summary>
    public static bool IsValidBannkName(string bankName)
    {
        return IsLettersAndSpaces(bankName);
    }

    /// <summary>A bank city is letters and spaces, with at least one letter.</summary>
    public static bool IsValidbankCity(string bankCity)
    {
        return IsLettersAndSpaces(bankCity);
    }

    /// <summary>An Aadhaar number is 12 digits.</summary>
    public static bool IsValidAdharNo(string adharNo)
    {
        return adharNo != null && Regex.IsMatch(adharNo, "^[0-9]{12}$");
    }

    /// <summary>A PAN is 5 letters, 4 digits and 1 letter (10 characters).</summary>
    public static bool IsValidPanNo(string panNo)
    {
        return panNo != null && Regex.IsMatch(panNo, "^[A-Za-z]{5}[0-9]{4}[A-Za-z]$");
    }

    /// <summary>A new order id for a payment or a withdrawal, unique to each call: 32 hex digits.</summary>
    public static string GetOrderId()
    {
        return Guid.NewGuid().ToString("N");
    }

    /// <summary>Letters and spaces only, with at least one letter.</summary>
    static bool IsLettersAndSpaces(string text)
    {
        return text != null && Regex.IsMatch(text, "^[A-Za-z ]*[A-Za-z][A-Za-z ]*$");
    }
}
