using System;

namespace Common.Params
{
    /// <summary>
    /// Program-wide events under the name the image-quality panel subscribes with.
    /// </summary>
    public static class EventHelper
    {
        /// <summary>The interface language was switched: the same event as ConstValue.SwitchLanguage.</summary>
        public static event Action ChangeLanguage
        {
            add { ConstValue.SwitchLanguage += value; }
            remove { ConstValue.SwitchLanguage -= value; }
        }
    }
}
