/*
 * Single-value colour and theme enums for MetroPanel's Style and Theme properties.
 */
namespace ClonerMetro
{
    public enum MetroColorStyle
    {
        Blue
    }

    public enum MetroThemeStyle
    {
        Light
    }
}
