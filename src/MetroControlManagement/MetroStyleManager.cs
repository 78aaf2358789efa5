/*
 * Memberless class that serves as the type of MetroPanel's StyleManager property.
 */
namespace ClonerMetro.MetroControlManagement.Controls
{
    public class MetroStyleManager
    {
    }
}
