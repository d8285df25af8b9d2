/*
 * Holds an array of profile collections and builds strings and fixed-size arrays from them.
 * CalculateID joins the non-zero controller Ids into a string separated by semicolons.
 * GetControllerTypes and GetControllerIds walk the collections in order, skip any whose family is
 * Unknown, and fill 15 slots. After a gamepad that has a built-in keypad or mouse, they add that
 * device in the next slot, found in an optional full controller list by physical type and
 * container id. With validation on, both methods pick the same entries, so their positions
 * correspond.
 */
using System;
using reWASDCommon.Infrastructure.Enums;
using System.Runtime.Serialization;
using reWASDCommon.ViewModel.Base;
using XBEliteWPF.Utils.Extensions;
using BelsaZo;
using System.Collections.Generic;

namespace XBEliteWPF.DataModels.ControllerProfileInfo;

[Serializable]
public class ControllerProfileInfoCollectionContainer : BaseSerializable,
                                                        IControllerProfileInfoCollectionContainer
{
    public ControllerProfileInfoCollection[] ControllerProfileInfoCollections { get; set; }

    #region public functions
    public ControllerProfileInfoCollectionContainer()
    {

    }

    protected ControllerProfileInfoCollectionContainer(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    #endregion
}

public static class IControllerProfileInfoCollectionContainerExtensions
{
    private const uint MousePhysicalType = 0x80000001u;

    private const uint KeypadPhysicalType = 0x80000002u;

    /// <summary>
    /// Returns null when there are no collections; otherwise it gives one segment per collection,
    /// joined with semicolons. Only trailing separators are trimmed, so an empty first collection
    /// followed by one with Id 9 gives ";9".
    /// </summary>
    public static string CalculateID(this IControllerProfileInfoCollectionContainer zis)
    {
        var result = string.Empty;
        if (zis.ControllerProfileInfoCollections == null)
        {
            return null;
        }

        foreach (var cpic in zis.ControllerProfileInfoCollections)
        {
            result += CalculateID(cpic.ControllerProfileInfos) + ";";
        }

        return result.TrimEnd(';');
    }

    public static string CalculateID(this ControllerProfileInfoCollection cpic)
    {
        return CalculateID(cpic.ControllerProfileInfos);
    }

    /// <summary>
    /// Joins the non-zero Ids in array order, so Ids 5, 0, 7 give "5;7"; an array with no non-zero
    /// Id gives an empty string.
    /// </summary>
    public static string CalculateID(this ControllerProfileInfo[] cpiArray)
    {
        var result = string.Empty;
        foreach (var cpi in cpiArray)
        {
            if (cpi.Id != 0)
            {
                result += cpi.Id.ToString() + ";";
            }
        }

        return result.TrimEnd(';');
    }

    /// <summary>
    /// The result always has 15 slots; any slot not filled keeps the enum's default value. With
    /// skipControllerTypeValidation false, only entries with a known type take a slot. With it
    /// true, every entry does, empty ones included, so a single padded 15-slot collection fills the
    /// whole array.
    /// </summary>
    public static ControllerTypeEnum[] GetControllerTypes
        (
        this ControllerProfileInfoCollection[] controllerInfos,
        bool skipControllerTypeValidation = false,
        List<REWASD_CONTROLLER_INFO> fullControllersList = null
        )
    {
        var controllerTypes = new ControllerTypeEnum[15];

        if (controllerInfos.Length == 0)
        {
            return controllerTypes;
        }
        var index = 0;

        foreach (var controllerInfoCollection in controllerInfos)
        {
            if (controllerInfoCollection.ControllerFamily == ControllerFamily.Unknown)
            {
                continue;
            }
            foreach (var controllerProfileInfo in controllerInfoCollection.ControllerProfileInfos)
            {
                if (
                    skipControllerTypeValidation
                    && index < 15
                    && index < controllerTypes.Length
                    ||
                    !skipControllerTypeValidation
                    && controllerProfileInfo.ControllerType != ControllerTypeEnum.Unknown
                    && index < 15
                    && index < controllerTypes.Length
                    )
                {

                    // Each accepted entry takes the next slot, and extras come right after it: a
                    // gamepad at slot 0 with both a built-in keypad and a mouse fills slots 0, 1
                    // and 2.
                    controllerTypes[index] = controllerProfileInfo.ControllerType;
                    index++;
                    // The bound check comes again here because the previous step may have used the
                    // last slot; once index reaches 15, no later entry is written.
                    if (controllerProfileInfo.ControllerType.IsGamepadWithBuiltInAnyKeypad()
                        && index < controllerTypes.Length
                        && fullControllersList != null
                        && fullControllersList.Exists(x => x.Type == KeypadPhysicalType && x.ContainerId == controllerProfileInfo.ContainerId))
                    {
                        var builtInKeyPad = fullControllersList.Find(x => x.Type == KeypadPhysicalType && x.ContainerId == controllerProfileInfo.ContainerId);
                        // The extra slot's type comes from converting the matched list entry's
                        // physical type, not from the gamepad's own type.
                        controllerTypes[index] = ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, builtInKeyPad.Type);

                        index++;
                    }
                    if (controllerProfileInfo.ControllerType.IsGamepadWithBuiltInMouse()
                        && index < controllerTypes.Length
                        && fullControllersList != null
                        && fullControllersList.Exists(x => x.Type == MousePhysicalType && x.ContainerId == controllerProfileInfo.ContainerId))
                    {
                        var builtInMouse = fullControllersList.Find(x => x.Type == MousePhysicalType && x.ContainerId == controllerProfileInfo.ContainerId);
                        controllerTypes[index] = ControllerTypeExtensions.ConvertPhysicalTypeToEnum(ControllerTypeEnum.Unknown, builtInMouse.Type);

                        index++;
                    }
                }
            }
        }

        return controllerTypes;
    }

    /// <summary>
    /// Follows the same slot layout as GetControllerTypes, but with skipControllerTypeValidation
    /// true it also skips entries whose Id is 0. In that mode the positions can differ from those
    /// GetControllerTypes returns for the same input.
    /// </summary>
    public static ulong[] GetControllerIds
        (
        this ControllerProfileInfoCollection[] controllerInfos,
        bool skipControllerTypeValidation = false,
        List<REWASD_CONTROLLER_INFO> fullControllersList = null
        )
    {
        var controllerIds = new ulong[15];

        if (controllerInfos.Length == 0)
        {
            return controllerIds;
        }
        var index = 0;

        foreach (var controllerInfoCollection in controllerInfos)
        {
            if (controllerInfoCollection.ControllerFamily == ControllerFamily.Unknown)
            {
                continue;
            }
            foreach (var controllerProfileInfo in controllerInfoCollection.ControllerProfileInfos)
            {
                if (
                    skipControllerTypeValidation
                    && index < 15
                    && index < controllerIds.Length
                    && controllerProfileInfo.Id != 0
                    ||
                    !skipControllerTypeValidation
                    && controllerProfileInfo.ControllerType != ControllerTypeEnum.Unknown
                    && index < 15
                    && index < controllerIds.Length
                    )
                {

                    controllerIds[index] = controllerProfileInfo.Id;
                    index++;
                    if (controllerProfileInfo.ControllerType.IsGamepadWithBuiltInAnyKeypad()
                        && index < controllerIds.Length
                        && fullControllersList != null
                        && fullControllersList.Exists(x => x.Type == KeypadPhysicalType && x.ContainerId == controllerProfileInfo.ContainerId))
                    {
                        var builtInKeyPad = fullControllersList.Find(x => x.Type == KeypadPhysicalType && x.ContainerId == controllerProfileInfo.ContainerId);
                        // The extra slot holds the Id of the matched keypad entry from the full
                        // list, so it can be told apart from the gamepad's own Id.
                        controllerIds[index] = builtInKeyPad.Id;

                        index++;
                    }
                    if (controllerProfileInfo.ControllerType.IsGamepadWithBuiltInMouse()
                        && index < controllerIds.Length
                        && fullControllersList != null
                        && fullControllersList.Exists(x => x.Type == MousePhysicalType && x.ContainerId == controllerProfileInfo.ContainerId))
                    {
                        var builtInMouse = fullControllersList.Find(x => x.Type == MousePhysicalType && x.ContainerId == controllerProfileInfo.ContainerId);
                        controllerIds[index] = builtInMouse.Id;

                        index++;
                    }
                }
            }
        }

        return controllerIds;
    }
}
