/*
 * Marks a property as tire data for TireMap's reflection. EffectsTireDataChanged, true unless set
 * otherwise, decides whether changes update the specified-data set.
 */
using System;

namespace Tirescan.Data
{
    [AttributeUsage(AttributeTargets.Property)]
    public class TireDataAttribute : Attribute
    {
        public bool EffectsTireDataChanged { get; set; } = true;

        public TireDataAttribute() { }

        public TireDataAttribute(bool effectsTireDataChanged)
        {
            EffectsTireDataChanged = effectsTireDataChanged;
        }
    }
}
