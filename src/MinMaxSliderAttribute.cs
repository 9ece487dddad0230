using UnityEngine;

public class MinMaxSliderAttribute : PropertyAttribute
{
    /// <summary>
    /// The maximum value of the MinMaxSlider.
    /// </summary>
    public readonly float max;
	
    /// <summary>
    /// The minimum value of the MinMaxSlider.
    /// </summary>
    public readonly float min;

    /// <summary>
    /// Constructor for the attribute.
    /// </summary>
    /// <param name="min_">
    /// A <see cref="System.Single"/>: min.
    /// </param>
    /// <param name="max_">
    /// A <see cref="System.Single"/>: max.
    /// </param>
    public MinMaxSliderAttribute(float min_, float max_)
    {
        min = min_;
        max = max_;
    }
}
