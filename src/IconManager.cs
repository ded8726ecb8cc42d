/*
 * A singleton table of Inspector-assigned sprites. Each static getter indexes a list by casting an
 * enum value to int, so every list must be ordered like its enum's values. A list that is too
 * short throws at lookup time, not at load. Every getter calls Get(), so the singleton must exist
 * before any icon is requested. Some lists also have fixed extra slots: index 3 of the modality
 * lists for multi-modality, and 9 and 10 of routeOptionsIcons for last-mile routes.
 */
using System.Collections.Generic;
using UnityEngine;

// make sure to use Get() instead of an instance
public class IconManager : SingletonBehaviour<IconManager>
{
    public Sprite ceoIcon;


    // if this list is outdated then a runtime error will be thrown
    [Header("Providers")]
    public List<Sprite> providerLogos = new List<Sprite>();

    [Header("Modality icons")]
    public List<Sprite> modalityIcons = new List<Sprite>();
    public List<Sprite> smallModalityIcons = new List<Sprite>();
    public List<Sprite> modalityContractIcons = new List<Sprite>();

    [Header("Route icons")]
    public List<Sprite> routeIcons = new List<Sprite>();
    public List<Sprite> routeOptionsIcons = new List<Sprite>();

    [Header("Contract options")]
    public List<Sprite> contractOptionIconsEnabled = new List<Sprite>();
    public List<Sprite> contractOptionIconsDisabled = new List<Sprite>();
    public List<Sprite> contractTrackTraceService = new List<Sprite>();

    [Header("Availability of options")]
    public List<Sprite> optionAvailabilityIcons = new List<Sprite>();

    [Header("Product Icons")]
    public List<Sprite> productIconsLetterBG = new List<Sprite>();
    public List<Sprite> productIconsLetter = new List<Sprite>();
    public List<Sprite> productIconsLarge = new List<Sprite>();
    public List<Sprite> productIconsSmall = new List<Sprite>();
    public List<Sprite> productIconsContract = new List<Sprite>();

    [Header("Banner Track and Trace")]
    public List<Sprite> bannerTrackAndTraceIcons = new List<Sprite>();

    protected override void OnDestroying() { }

    protected override void OnEnabling() { }

    protected override void OnInitialize() { }



    /// <summary>
    /// An enum value at or past the list's count throws ArgumentOutOfRangeException.
    /// </summary>
    public static Sprite GetProviderLogo(ProviderIcon icon)
    {
        return Get().providerLogos[(int)icon];
    }

    public static Sprite GetCEOLogo()
    {
        return Get().ceoIcon;
    }

    // modality, arrow icons

    public static Sprite GetModalityIcon(Modality modality)
    {
        return Get().modalityIcons[(int)modality];
    }

    public static Sprite GetMultiModalityIcon()
    {
        // A fixed slot 3, so modalityIcons needs at least four entries.
        return Get().modalityIcons[3];
    }
 
    public static Sprite GetSmallModalityIcon(Modality modality)
    {
        return Get().smallModalityIcons[(int)modality];
    }

    public static Sprite GetModalityContractIcon(Modality modality)
    {
        return Get().modalityContractIcons[(int)modality];
    }

    public static Sprite GetMultiModalityContractIcon()
    {
        // The same fixed slot 3 as GetMultiModalityIcon, here in the contract list.
        return Get().modalityContractIcons[3];
    }

    // route icons
    public static Sprite GetFullRouteIcon(RouteType route)
    {
        return Get().routeIcons[(int)route];
    }

    /// <summary>
    /// With last mile available, PortToNorth uses slot 9 and PortToSouth uses slot 10, so the list
    /// needs 11 entries once either case occurs. Every other route, and these two without last
    /// mile, uses the route's own index.
    /// </summary>
    public static Sprite GetRouteOptionsIcon(RouteType route, bool lastMileAvailable)
    {
        if(lastMileAvailable && route == RouteType.PortToNorth)
        {
            return Get().routeOptionsIcons[9];
        }
        else if(lastMileAvailable && route == RouteType.PortToSouth)
        {
            return Get().routeOptionsIcons[10];
        }
        else
        {
            return Get().routeOptionsIcons[(int)route];
        }
    }
    public static Sprite GetAvailabilityIcon(OptionAvailability availabilityState)
    {
        return Get().optionAvailabilityIcons[(int)availabilityState];
    }

    /// <summary>
    /// Two parallel lists indexed by the same option, so both need an entry for every option used.
    /// </summary>
    public static Sprite GetContractOptionIcon(ContractOption option, bool enabled)
    {
        if(enabled)
            return Get().contractOptionIconsEnabled[(int)option];
        else
            return Get().contractOptionIconsDisabled[(int)option];

    }

    public static Sprite GetContractTrackTraceIcon(bool enabled)
    {
        // Slot 0 is the disabled icon and slot 1 the enabled one.
        return Get().contractTrackTraceService[(enabled ? 1 : 0)];
    }

    public static Sprite GetProductIconLetterBG(ProductType product)
    {
        return Get().productIconsLetterBG[(int)product];
    }

    public static Sprite GetProductIconLetter(ProductType product)
    {
        return Get().productIconsLetter[(int)product];
    }

    public static Sprite GetProductIconLarge(ProductType product)
    {
        return Get().productIconsLarge[(int)product];
    }

    public static Sprite GetProductIconSmall(ProductType product)
    {
        return Get().productIconsSmall[(int)product];
    }

    public static Sprite GetProductIconContract(ProductType product)
    {
        return Get().productIconsContract[(int)product];
    }

    public static Sprite GetBannerTrackAndTraceIcon(BannerTrackTraceStatus status)
    {
        return Get().bannerTrackAndTraceIcons[(int)status];
    }
}
