// Stand-in for the promo plug-in's ServiceUtils (PromoPlugin): the platform's name from Application.platform.
using UnityEngine;

namespace PromoPlugin
{
    public static class ServiceUtils
    {
        public static string GetPlatformName() => Application.platform.ToString();
    }
}
