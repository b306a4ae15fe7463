/*
 * Attribute holding a min value, a max value, and the lower and upper limits for an inspector
 * field.
 */
using UnityEngine;

public class MinMaxAttribute : PropertyAttribute 
{
    public float minValue;
    public float maxValue;

    public float minLimit;
    public float maxLimit;

    public MinMaxAttribute(float minV, float maxV, float minL, float maxL) 
    {
        this.minValue = minV;
        this.maxValue = maxV;

        this.minLimit = minL;
        this.maxLimit = maxL;
    }
}
