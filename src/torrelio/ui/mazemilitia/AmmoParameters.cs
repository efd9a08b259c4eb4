using System;

namespace torrelio.ui.mazemilitia
{
    /// <summary>
    /// Ammo a weapon starts with and what one cash purchase costs and gives.
    /// </summary>
    [Serializable]
    public class AmmoParameters
    {
        public int ammoPrice;
        public int ammoToPurchase;
        public int defaultAmmo;
    }
}
