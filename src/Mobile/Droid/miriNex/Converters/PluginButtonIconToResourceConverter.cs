/*
 * Maps each PluginButtonIcon value to an Android drawable resource id through one shared converter
 * instance, whose typed conversion is a single switch expression; values outside the nine listed
 * cases throw.
 */
using System;
using Core.Binding.Converters;
using Mobile.ViewModels.Controls.AddPlugin;

namespace Mobile.Droid.miriNex.Converters
{
    public sealed class PluginButtonIconToResourceConverter : ValueConverter<PluginButtonIcon, int>
    {
        /// <summary>
        /// Shared instance; the private constructor below makes this the only way to obtain the
        /// converter.
        /// </summary>
        public static readonly PluginButtonIconToResourceConverter Instance = new PluginButtonIconToResourceConverter();

        private PluginButtonIconToResourceConverter()
        {
        }

        protected override int TypedConvert(PluginButtonIcon value, object? parameter)
        {
            // Each case returns a generated Resource.Drawable integer id. An unlisted or newly
            // added enum member throws ArgumentOutOfRangeException carrying the offending value,
            // and the parameter argument is ignored.
            return value switch
            {
                PluginButtonIcon.VolatilityNaturalGas => Resource.Drawable.icon_volatility_natural_gas_20,
                PluginButtonIcon.VolatilityCrude => Resource.Drawable.icon_volatility_crude_20,
                PluginButtonIcon.VolatilityPalladium => Resource.Drawable.icon_volatility_palladium_20,
                PluginButtonIcon.VolatilityPlatinum => Resource.Drawable.icon_volatility_platinum_20,
                PluginButtonIcon.VolatilitySilicon => Resource.Drawable.icon_volatility_silicon_20,
                PluginButtonIcon.VolatilityCocoa => Resource.Drawable.icon_volatility_cocoa_20,
                PluginButtonIcon.VolatilityCoffee => Resource.Drawable.icon_volatility_coffee_20,
                PluginButtonIcon.VolatilitySugar => Resource.Drawable.icon_volatility_sugar_20,
                PluginButtonIcon.VolatilityZinc => Resource.Drawable.icon_volatility_zinc_20,
                _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
            };
        }
    }
}
