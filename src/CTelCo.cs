/*
 * Telco record with a table converting one int amount to another, created empty.
 */
using System.Collections.Generic;

public class CTelCo
{
    public TelcoCode Id { get; set; }
    public Dictionary<int, int> ConvertValues { get; set; }

    public CTelCo()
    {
        ConvertValues = new Dictionary<int, int>();
    }
}
