/*
 * Formats a value as a two-decimal number with a K, M or B suffix chosen from its digit count.
 */
using UnityEngine;

public static class ConvertNumber
{
    public static string GetAbreviation(float value)
    {
        int n = GetNumberOfDigits((int)value);
        float shortValue;
        string unit = "";
        Debug.Log(n);
        if (n % 3 == 0)
        {
            // Example: 250000 has 6 digits, is divided by 10^3 and becomes "250.00K".
            shortValue = value / (Mathf.Pow(10, n - 3));
            if (Mathf.Pow(10, n - 3) / 1000 == 1)
            {
                unit = "K";
            }
            else if (Mathf.Pow(10, n - 3) / 1000000 == 1)
            {
                unit = "M";
            }
            else if (Mathf.Pow(10, n - 3) / 1000000000 == 1)
            {
                unit = "B";
            }
        }
        else
        {
            // Example: 1500 has 4 digits and 4 - 4 % 3 = 3, so it is divided by 1000 and becomes
            // "1.50K". One- or two-digit values are divided by 1 and get no unit.
            shortValue = value / (Mathf.Pow(10, n - (n % 3)));

            if (Mathf.Pow(10, n - (n % 3)) / 1000 == 1)
            {
                unit = "K";
            }
            else if (Mathf.Pow(10, n - (n % 3)) / 1000000 == 1)
            {
                unit = "M";
            }
            else if (Mathf.Pow(10, n - (n % 3)) / 1000000000 == 1)
            {
                unit = "B";
            }
        }

        return shortValue.ToString("F2") + unit;
    }
    public static int GetNumberOfDigits(int value)
    {
        int i = 0;
        while (value > 0)
        {
            value /= 10;
            i++;
        }
        return i;
    }
}
