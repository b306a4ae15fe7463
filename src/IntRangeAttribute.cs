/*
 * Attribute carrying an integer min and max for an inspector field.
 */
using UnityEngine;

public class IntRangeAttribute : PropertyAttribute 
{
    public int min;
    public int max;

    public IntRangeAttribute(int min, int max) 
    {
        this.min = min;
        this.max = max;
    }
}
