/*
 * Marks a field with a float range, kept as the read-only min and max.
 */
using UnityEngine;

public class MinMaxSliderAttribute : PropertyAttribute {
    public readonly float max;

    public readonly float min;

    public MinMaxSliderAttribute(float min_, float max_) {
        this.min = min_;
        this.max = max_;
    }
}
