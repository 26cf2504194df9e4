/*
 * Typed proxy holding a double in a dependency property.
 */
using System;

namespace DesktopPlayer.Models.Proxy
{
    public class DoubleProxy : Proxy<Double> { }
}
