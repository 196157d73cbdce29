// Stand-in for the colour meter library CA410 (a device): the meters it drives.
using System.ComponentModel;

namespace CA410
{
    public enum LightGunEnum
    {
        [Description("CA410")]
        CA410 = 0,
    }
}
