/*
 * Keeps a list of attached non-virtual devices in step with the service's controller list, copies
 * device capabilities from that list into saved controller profile entries, and decides from
 * stored settings which physical or virtual mouse and keyboard get the keyboard/mouse input flag.
 * The device list that UpdateSimpleDeviceInfoList maintains is keyed by device Id in Item1, which
 * is the key UpdateControllerProfileInfoCollection looks up, so profiles only reflect devices the
 * list currently holds. RefreshInputDevices takes one snapshot of controllers from the service and
 * sends its flag requests one after another, mouse before keyboard. The remaining members are
 * constants for compiled macros: timer periods, deadzones, variable slot indices, fixed macro
 * indices, delays and virtual gamepad mapping codes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BelsaZo;
using JalraLia.NET.Base.Utils;
using reWASDCommon.Infrastructure;
using XBEliteWPF.Services;
using XBEliteWPF.Utils.Extensions;
using reWASDProtocol.Infrastructure.Enums;
using reWASDCommon.Utils.Converters;
using System;
using System.Text;
using XBEliteWPF.DataModels.ControllerProfileInfo;
using reWASDProtocol.Infrastructure;
using XBEliteWPF.Infrastructure;


namespace reWASDCommon.MacroCompilers
{
    public static partial class MacroCompiler
    {
        /// <summary>
        /// Timer periods written into compiled macros. All of the non-test periods are 2 or 4,
        /// while the three Test-prefixed periods further down are 1000.
        /// </summary>
        const UInt16 ModeTimerPeriod = 2;
        const UInt16 GamepadShiftChangePeriod = 4;
        const UInt16 ControllerWaitPeriod = 2;
        const UInt16 BaseVirtualGlobalButtonPeriod = 2;
        const UInt16 VirtualGlobalButtonMouseTimerPeriod = 2;
        const UInt16 VirtualGlobalButtonMouseScrollsTimerPeriod = 4;
        const UInt16 VirtualGlobalButtonGamepadTimerPeriod = 4;
        const UInt16 MappingLockTimerPeriod = 4;
        /// <summary>
        /// Deadzone values for the virtual stick. The radius deadzone, 4000, is four times
        /// VirtualStickDeadzone.
        /// </summary>
        const UInt16 VirtualStickDeadzone = 1000;
        const UInt16 VirtualStickRadiusDeadzone = 4000;
        /// <summary>
        /// Public scale factors, one for each touchpad kind (350 and 10), so that code outside this
        /// class can read them.
        /// </summary>
        public const UInt16 SteamTouchpadVirtualMouseScaleFactor = 350;
        public const UInt16 DS4TouchpadVirtualMouseScaleFactor = 10;
        /// <summary>
        /// Test-prefixed counterparts of the periods above. All three share the value 1000, far
        /// larger than the 2 or 4 used by their non-test forms.
        /// </summary>
        const UInt16 TestVirtualGlobalButtonGamepadTimerPeriod = 1000;
        const UInt16 TestGyroTiltVirtualTimerPeriod = 1000;
        const UInt16 TestBaseVirtualGlobalButtonPeriod = 1000;

        const Byte CompilerDeflectionPointMax = 10;

        const Byte TravelDistanceLast = 68;
        const Byte NewValueLast = 69;

        /// <summary>
        /// Writes a trace entry, then awaits the service communicator singleton's deletion call.
        /// Any exception thrown by that call propagates to whoever awaits this task.
        /// </summary>
        public static async Task DeleteSpecialProfiles()
        {
            Tracer.TraceWrite("DeleteSpecialProfiles");
            await XBServiceCommunicator.Instance.DeleteSpecialProfiles();
        }

        /// <summary>
        /// Syncs simpleDeviceInfoList against controllerList in two passes: first it drops entries
        /// with no matching non-virtual controller, then it appends controllers not yet listed. An
        /// entry matches a controller only when both Id and Type are equal, so the same Id under
        /// another Type counts as a separate device.
        /// </summary>
        public static void UpdateSimpleDeviceInfoList(List<Tuple<ulong, SimpleDeviceInfo>> simpleDeviceInfoList, ref List<REWASD_CONTROLLER_INFO> controllerList)
        {
            // A null controller list leaves the device list untouched, because there is nothing to
            // sync against.
            if (controllerList == null)
                return;
            // A null device list is replaced by an empty one so that the passes below have a list
            // to work on.
            if (simpleDeviceInfoList == null)
                simpleDeviceInfoList = new List<Tuple<ulong, SimpleDeviceInfo>>();
            //удаляем из simpleDeviceInfoList контроллеры, которых нет в controllerList
            var filteredList = controllerList.Where(x => x.ConnectionType != (uint)REWASD_CONNECTION_TYPE.REWASD_CONNECTION_TYPE_VIRTUAL).ToList();
            // Pass one marks instead of removing, which keeps index i valid while the loop runs.
            // Virtual controllers were filtered out just above, so an entry recorded for a virtual
            // device finds no match and is always marked.
            for (int i = 0; i < simpleDeviceInfoList.Count; ++i)
            {
                if (!filteredList.Exists(x => x.Id == simpleDeviceInfoList[i].Item1 && x.Type == simpleDeviceInfoList[i].Item2.Type))
                {
                    //Устройство отсоединено
                    var Device = simpleDeviceInfoList[i].Item2;
                    Device.InvalidDevice = true;
                    // Tuple items are read-only, so the slot is replaced with a new tuple that
                    // carries the same Id and the flagged device. RemoveAll below then drops every
                    // entry whose InvalidDevice is set.
                    simpleDeviceInfoList[i] = new Tuple<ulong, SimpleDeviceInfo>(simpleDeviceInfoList[i].Item1, Device);
                }
            }

            //если были отсоединения - удаляем отсоединенные устройства
            simpleDeviceInfoList.RemoveAll(x => x.Item2.InvalidDevice);

            //добавляем новые устройства
            foreach (REWASD_CONTROLLER_INFO controller in filteredList)
            {
                // Pass two appends only missing Id/Type pairs; entries that are already present
                // keep their old details and are not refreshed. Example: the list holds (5, type
                // 1) and (7, type 2), and the controllers are (5, type 1), (9, type 3) and a
                // virtual (3, type 1). Id 7 is marked and removed, 9 is appended and 3 is ignored,
                // leaving 5 and 9.
                if (!simpleDeviceInfoList.Exists(x => x.Item1 == controller.Id &&
                                                      x.Item2.Type == controller.Type))
                {
                    // The new entry stores the controller Id in Item1 and builds the device from
                    // the controller's Id, vendor, product, type, properties and container Id.
                    simpleDeviceInfoList.Add(new Tuple<ulong, SimpleDeviceInfo>(controller.Id, new SimpleDeviceInfo(controller.Id, controller.VendorId, controller.ProductId, controller.Type, controller.Properties, controller.ContainerId)));
                }
            }
        }

        /// <summary>
        /// Copies hardware details from the device list onto profile entries whose Id matches a
        /// listed device. Entries are changed in place; nothing is returned.
        /// </summary>
        private static void UpdateControllerProfileInfoCollection(ControllerProfileInfoCollection[] controllerInfos, List<Tuple<ulong, SimpleDeviceInfo>> simpleDeviceInfoList)
        {
            // With no collections, no device list or an empty device list there is nothing to
            // match, so the method returns before touching any profile.
            if (controllerInfos == null || simpleDeviceInfoList == null || simpleDeviceInfoList.Count == 0)
                return;

            foreach (var profileInfoCollection in controllerInfos)
            {
                // Collections of the FakeController family are never updated from physical
                // devices.
                if (profileInfoCollection.ControllerFamily == ControllerFamily.FakeController)
                    continue;
                {
                    // The scan continues past entries with Id 0, entries with no matching device,
                    // and entries whose device Type is 0. After the first entry that passes all
                    // checks is updated, the break below leaves this collection, so later entries
                    // in the same collection keep their old values.
                    foreach (var controllerProfileInfo in profileInfoCollection.ControllerProfileInfos)
                    {
                        if (controllerProfileInfo.Id != 0)
                        {
                            // The lookup uses Id alone, unlike UpdateSimpleDeviceInfoList, which
                            // keys on Id and Type. If two list entries share an Id, Find returns
                            // the first one in list order.
                            var device = simpleDeviceInfoList.Find(x => x.Item1 == controllerProfileInfo.Id);
                            if (device != null && device.Item2.Type != 0)
                            {
                                // The profile-level controller type is derived from the device's
                                // physical type together with its Id, rather than copied as is.
                                var controllerType = ControllerTypeConverter.FromPhysicalType(device.Item2.Type, device.Item2.Id);
                                // Handheld entries keep their stored controller type. All the
                                // fields below are still copied for them.
                                if (!controllerProfileInfo.ControllerType.IsHandheldDevice())
                                {
                                    // The trace is written only when the type actually changes,
                                    // but the assignment after it runs in both cases.
                                    if (controllerProfileInfo.ControllerType != controllerType)
                                    {
                                        Tracer.TraceWrite($"UpdateControllerProfileInfoCollection: update Type from " +
                                                          $"\"{controllerProfileInfo.ControllerType}\" to \"{controllerType}\"");
                                    }

                                    controllerProfileInfo.ControllerType = controllerType;
                                }

                                // Every capability field is copied verbatim from the device entry
                                // and overwrites whatever the profile held, including false
                                // values.
                                controllerProfileInfo.ServiceType = device.Item2.Type;
                                controllerProfileInfo.VendorId = device.Item2.VendorId;
                                controllerProfileInfo.ProductId = device.Item2.ProductId;
                                controllerProfileInfo.ContainerId = device.Item2.ContainerId;
                                controllerProfileInfo.AnalogTriggersPresent = device.Item2.AnalogTriggersPresent;
                                controllerProfileInfo.TriggerRumbleMotorPresent = device.Item2.TriggerRumbleMotorPresent;
                                controllerProfileInfo.MotorRumbleMotorPresent = device.Item2.MotorRumbleMotorPresent;
                                controllerProfileInfo.AdaptiveTriggersPresent = device.Item2.AdaptiveTriggersPresent;
                                controllerProfileInfo.GyroscopePresent = device.Item2.GyroscopePresent;
                                controllerProfileInfo.AccelerometerPresent = device.Item2.AccelerometerPresent;
                                controllerProfileInfo.TouchpadPresent = device.Item2.TouchpadPresent;
                                controllerProfileInfo.RightHandDevice = device.Item2.RightHandDevice;

                                // Leaves the inner loop for this collection; the outer loop moves
                                // on to the next collection.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses which mouse and which keyboard get the keyboard/mouse input flag, by sending
        /// ControllerKeyboardMouseInput for the chosen device. Mouse and keyboard are decided
        /// independently from their own stored ID and fallback setting. Every request is awaited in
        /// turn, so the mouse requests finish before any keyboard request is sent.
        /// </summary>
        public static async Task RefreshInputDevices()
        {
            // Reads the stored device IDs and the fallback flags. An empty string is passed as the
            // third argument for the IDs and true for the fallback flags.
            string mouseDeviceID = RegistryHelper.GetString("InputDevices", "MouseInputDeviceID", "");
            bool mouseIsSwitchToVID = RegistryHelper.GetBool("InputDevices", "MouseSwitchToVirtualDevice", true);
            string keyboardDeviceID = RegistryHelper.GetString("InputDevices", "KeyboardInputDeviceID", "");
            bool keyboardIsSwitchToVID = RegistryHelper.GetBool("InputDevices", "KeyboardSwitchToVirtualDevice", true);

            // The literal "VirtualID" selects the virtual device. Any other stored value goes to
            // the physical matching blocks further down, which search it for a controller Id.
            bool isMouseVirtual = mouseDeviceID == "VirtualID";
            bool isKeyboardVirtual = keyboardDeviceID == "VirtualID";
            // One snapshot from the service is used for every decision below. A device attached
            // after this call is not considered until the next run.
            var controllers = await
                XBServiceCommunicator.Instance
                    .GetControllersList(false, false);

            // Physical mice are all non-virtual controllers of mouse type. Their list order
            // decides both which device matches first and which one is used as the fallback.
            var realMouseControllersList = controllers
                .Where(x => x.ConnectionType != (UInt32)REWASD_CONNECTION_TYPE.REWASD_CONNECTION_TYPE_VIRTUAL &&
                            x.Type == (UInt32)DVP_DeviceType.DD_Mouse).ToList();

            var realKeyboardControllersList = controllers
                .Where(x => x.ConnectionType != (UInt32)REWASD_CONNECTION_TYPE.REWASD_CONNECTION_TYPE_VIRTUAL &&
                            x.Type == (UInt32)DVP_DeviceType.DD_Keyboard).ToList();

            // All virtual controllers of any type. The first virtual mouse and the first virtual
            // keyboard are picked from this list next.
            var virtualControllerList = controllers
                .Where(x => x.ConnectionType == (UInt32)REWASD_CONNECTION_TYPE.REWASD_CONNECTION_TYPE_VIRTUAL).ToList();

            REWASD_CONTROLLER_INFO? virtualMouse = null;
            REWASD_CONTROLLER_INFO? virtualKeyboard = null;

            // The controller info is a struct held in a nullable, and FirstOrDefault on a struct
            // list yields a zeroed struct rather than null. The Exists guard keeps virtualMouse
            // null when no virtual mouse is present, which the null checks below depend on.
            if (virtualControllerList.Exists(x => x.Type == (UInt32) DVP_DeviceType.DD_Mouse))
            {
                virtualMouse = virtualControllerList.FirstOrDefault(x => x.Type == (UInt32) DVP_DeviceType.DD_Mouse);
            }
            
            if (virtualControllerList.Exists(x => x.Type == (UInt32) DVP_DeviceType.DD_Keyboard))
            {
                virtualKeyboard = virtualControllerList.FirstOrDefault(x => x.Type == (UInt32) DVP_DeviceType.DD_Keyboard);
            }
            
            // Virtual selection: a request is sent only when a virtual mouse exists. The fallback
            // setting is not consulted on this path.
            if (isMouseVirtual)
            {
                // Sends the request when the virtual mouse lacks the flag, or when any physical
                // mouse already has it, even if the virtual one is also flagged. Example: virtual
                // flagged and no physical mouse flagged means no call; virtual flagged and one
                // physical flagged means a call.
                if (virtualMouse != null && (!virtualMouse.Value.IsKeyboardMouseInput() || realMouseControllersList.Any(x => x.IsKeyboardMouseInput())))
                {
                    Tracer.TraceWrite($"RefreshInputDevices: set \"mouse input emulation\" flag on virtual mouse controller. " +
                                      $"Id: 0x{virtualMouse.Value.Id:X} / {virtualMouse.Value.Id}");
                    await XBServiceCommunicator.Instance.ControllerKeyboardMouseInput(virtualMouse.Value.Id, virtualMouse.Value.Type);
                }
            }

            // Keyboard counterpart of the virtual mouse block, with the same condition applied to
            // the virtual keyboard and the physical keyboards.
            if (isKeyboardVirtual)
            {
                if (virtualKeyboard != null && (!virtualKeyboard.Value.IsKeyboardMouseInput() || realKeyboardControllersList.Any(x => x.IsKeyboardMouseInput())))
                {
                    Tracer.TraceWrite($"RefreshInputDevices: set \"keyboard input emulation\" flag on virtual keyboard controller. " +
                                      $"Id: 0x{virtualKeyboard.Value.Id:X} / {virtualKeyboard.Value.Id}");
                    await XBServiceCommunicator.Instance.ControllerKeyboardMouseInput(virtualKeyboard.Value.Id, virtualKeyboard.Value.Type);
                }
            }

            // Physical selection: look for the stored device among the physical mice first, then
            // fall back according to MouseSwitchToVirtualDevice.
            if (!isMouseVirtual)
            {
                //линкуем мышь
                bool connectedMouse = false;
                foreach (var realMouse in realMouseControllersList)
                {
                    REWASD_CONTROLLER_INFO isMouse = realMouse;
                    // A mouse matches when its decimal Id occurs anywhere inside the stored ID
                    // string. The first mouse in list order that matches wins, and the loop stops
                    // there.
                    if (mouseDeviceID.Contains(isMouse.Id.ToString()))
                    {
                        // An already flagged mouse gets no request, but it still counts as
                        // connected, so no fallback runs.
                        if (!isMouse.IsKeyboardMouseInput())
                        {
                            Tracer.TraceWrite($"RefreshInputDevices: set \"mouse input emulation\" flag on physical mouse controller. " +
                                              $"Id: 0x{isMouse.Id:X} / {isMouse.Id}");
                            await XBServiceCommunicator.Instance.ControllerKeyboardMouseInput(isMouse.Id, isMouse.Type);
                        }

                        connectedMouse = true;
                        break;
                    }
                }

                // No physical mouse matched the stored ID, so the fallback setting picks the
                // target.
                if (!connectedMouse)
                {
                    if (mouseIsSwitchToVID)
                    {
                        if (virtualMouse != null)
                        {
                            // Unlike the virtual-selection block above, a physical mouse that
                            // holds the flag does not trigger a resend here; only the virtual
                            // mouse's own flag is checked.
                            if (!virtualMouse.Value.IsKeyboardMouseInput())
                            {
                                Tracer.TraceWrite($"RefreshInputDevices: set \"mouse input emulation\" flag on virtual mouse controller. " +
                                                  $"Id: 0x{virtualMouse.Value.Id:X} / {virtualMouse.Value.Id}");
                                await XBServiceCommunicator.Instance.ControllerKeyboardMouseInput(virtualMouse.Value.Id, virtualMouse.Value.Type);
                            }
                        }
                        else
                        {
                            Tracer.TraceWrite("RefreshInputDevices: Error! Virtual mouse controller is NOT exist -> Can't set \"mouse input emulation\" flag.");
                        }
                    }
                    else
                    {
                        // With the fallback to virtual turned off, the first physical mouse in the
                        // snapshot is used whatever the stored ID was. If there is none, only a
                        // trace entry is written.
                        if (realMouseControllersList.Count == 0)
                        {
                            Tracer.TraceWrite("RefreshInputDevices: Error! Physical mouse controller is NOT exist -> Can't set \"mouse input emulation\" flag.");
                        }
                        else
                        {
                            Tracer.TraceWrite($"RefreshInputDevices: set \"mouse input emulation\" flag on physical mouse controller. " +
                                              $"Id: 0x{realMouseControllersList[0].Id:X} / {realMouseControllersList[0].Id}");
                            // No flag check is made on this path, so the request is sent even when
                            // that mouse is already flagged.
                            await XBServiceCommunicator.Instance.ControllerKeyboardMouseInput(realMouseControllersList[0].Id, realMouseControllersList[0].Type);
                        }
                    }
                }
            }
            
            // Keyboard counterpart of the physical mouse block. It uses keyboardDeviceID and
            // KeyboardSwitchToVirtualDevice and follows the same matching and fallback order.
            if (!isKeyboardVirtual)
            {
                //линкуем клавиаутру
                bool connected = false;
                foreach (var realKeyboard in realKeyboardControllersList)
                {
                    REWASD_CONTROLLER_INFO item = realKeyboard;
                    // Same substring rule as for the mouse: the first keyboard whose decimal Id
                    // occurs in the stored string is taken.
                    if (keyboardDeviceID.Contains(item.Id.ToString()))
                    {
                        if (!item.IsKeyboardMouseInput())
                        {
                            Tracer.TraceWrite($"RefreshInputDevices: set \"keyboard input emulation\" flag on physical keyboard controller. " +
                                              $"Id: 0x{item.Id:X} / {item.Id}");
                            await XBServiceCommunicator.Instance.ControllerKeyboardMouseInput(item.Id, item.Type);
                        }

                        connected = true;
                        break;
                    }
                }

                // Fallback when no physical keyboard matched: the virtual keyboard if the setting
                // allows it, otherwise the first physical keyboard.
                if (!connected)
                {
                    if (keyboardIsSwitchToVID)
                    {
                        if (virtualKeyboard != null)
                        {
                            if (!virtualKeyboard.Value.IsKeyboardMouseInput())
                            {
                                Tracer.TraceWrite($"RefreshInputDevices: set \"keyboard input emulation\" flag on virtual keyboard controller. " +
                                                  $"Id: 0x{virtualKeyboard.Value.Id:X} / {virtualKeyboard.Value.Id}");
                                await XBServiceCommunicator.Instance.ControllerKeyboardMouseInput(virtualKeyboard.Value.Id, virtualKeyboard.Value.Type);
                            }
                        }
                        else
                        {
                            Tracer.TraceWrite("RefreshInputDevices: Error! Virtual keyboard controller is NOT exist -> Can't set \"keyboard input emulation\" flag.");
                        }
                    }
                    else
                    {
                        // With no physical keyboards at all, nothing is sent and only a trace
                        // entry records that the flag could not be set.
                        if (realKeyboardControllersList.Count == 0)
                        {
                            Tracer.TraceWrite("RefreshInputDevices: Error! Physical keyboard controller is NOT exist -> Can't set \"keyboard input emulation\" flag.");
                        }
                        else
                        {
                            Tracer.TraceWrite($"RefreshInputDevices: set \"keyboard input emulation\" flag on physical keyboard controller. " +
                                              $"Id: 0x{realKeyboardControllersList[0].Id:X} / {realKeyboardControllersList[0].Id}");
                            // As with the mouse, the first physical keyboard gets the request
                            // without checking whether it already has the flag.
                            await XBServiceCommunicator.Instance.ControllerKeyboardMouseInput(realKeyboardControllersList[0].Id, realKeyboardControllersList[0].Type);
                        }
                    }
                }
            }
        }

        #region Macro variables

        //Поля, служащие для записи в переменные транслятора пресетов макросов (текущее и предыдущее состояние триггеров)
        private const byte VarMacroReusableIndex = 157;
        /// <summary>
        /// Every slot group below starts at VarMacroReusableIndex (157), so the groups occupy the
        /// same cells. Compiled code that used two groups at once would have them overwrite each
        /// other. The spring group covers 157 to 175.
        /// </summary>
        public const byte VarMacroSpringDeltaXRaw = VarMacroReusableIndex;
        public const byte VarMacroSpringDeltaXRawPrev = VarMacroSpringDeltaXRaw + 1;
        /// <summary>
        /// An alias rather than a new cell: it shares 158 with VarMacroSpringDeltaXRawPrev.
        /// Likewise VarMacroNonSpringDeltaYStickCenter shares 161 with VarMacroSpringDeltaYRawPrev.
        /// </summary>
        public const byte VarMacroNonSpringDeltaXStickCenter = VarMacroSpringDeltaXRawPrev;
        /// <summary>
        /// Because of the alias, the X pipeline occupies 157 to 159 and the Y pipeline starts at
        /// 160.
        /// </summary>
        public const byte VarMacroSpringDeltaX = VarMacroNonSpringDeltaXStickCenter + 1;
        public const byte VarMacroSpringDeltaYRaw = VarMacroSpringDeltaX + 1;
        public const byte VarMacroSpringDeltaYRawPrev = VarMacroSpringDeltaYRaw + 1;
        public const byte VarMacroNonSpringDeltaYStickCenter = VarMacroSpringDeltaYRawPrev;
        public const byte VarMacroSpringDeltaY = VarMacroNonSpringDeltaYStickCenter + 1;
        /// <summary>
        /// Deflection slots: X at 163 to 165 and Y at 166 to 168, each with a calculated value and
        /// its previous value. Radius delta sits at 169.
        /// </summary>
        public const byte VarMacroSpringStickDeflectionX = VarMacroSpringDeltaY + 1;
        public const byte VarMacroSpringStickDeflectionXCalc = VarMacroSpringStickDeflectionX + 1;
        public const byte VarMacroSpringStickDeflectionXCalcPrev = VarMacroSpringStickDeflectionXCalc + 1;
        public const byte VarMacroSpringStickDeflectionY = VarMacroSpringStickDeflectionXCalcPrev + 1;
        public const byte VarMacroSpringStickDeflectionYCalc = VarMacroSpringStickDeflectionY + 1;
        public const byte VarMacroSpringStickDeflectionYCalcPrev = VarMacroSpringStickDeflectionYCalc + 1;
        public const byte VarMacroSpringStickRadiusDelta = VarMacroSpringStickDeflectionYCalcPrev + 1;

        /// <summary>
        /// The second spring set follows at 170 to 175, ending the spring group at 175.
        /// </summary>
        public const byte VarMacroSpringDeltaX1 = VarMacroSpringStickRadiusDelta + 1;
        public const byte VarMacroSpringDeltaY1 = VarMacroSpringDeltaX1 + 1;
        public const byte VarMacroSpringDeltaXZeroCount = VarMacroSpringDeltaY1 + 1;
        public const byte VarMacroSpringDeltaYZeroCount = VarMacroSpringDeltaXZeroCount + 1;
        public const byte VarMacroSpringDeltaXCorrection = VarMacroSpringDeltaYZeroCount + 1;
        public const byte VarMacroSpringDeltaYCorrection = VarMacroSpringDeltaXCorrection + 1;

        //Поля, служащие для записи в переменные транслятора пресетов макросов в случае с двумя контактами
        public const byte VarVirtualTouchLeftFingerValueX = VarMacroReusableIndex;
        /// <summary>
        /// Two-contact touch group: finger values, swipe counter, previous/current pairs and finger
        /// Ids occupy 157 to 172.
        /// </summary>
        public const byte VarVirtualTouchLeftFingerValueY = VarVirtualTouchLeftFingerValueX + 1;
        public const byte VarVirtualTouchRightFingerValueX = VarVirtualTouchLeftFingerValueY + 1;
        public const byte VarVirtualTouchRightFingerValueY = VarVirtualTouchRightFingerValueX + 1;
        public const byte VarVirtualSwipeJmpCounter = VarVirtualTouchRightFingerValueY + 1;
        public const byte VarVirtualLeftFingerPrevValueX = VarVirtualSwipeJmpCounter + 1;
        public const byte VarVirtualLeftFingerCurValueX = VarVirtualLeftFingerPrevValueX + 1;
        public const byte VarVirtualLeftFingerPrevValueY = VarVirtualLeftFingerCurValueX + 1;
        public const byte VarVirtualLeftFingerCurValueY = VarVirtualLeftFingerPrevValueY + 1;
        public const byte VarVirtualRightFingerPrevValueX = VarVirtualLeftFingerCurValueY + 1;
        public const byte VarVirtualRightFingerCurValueX = VarVirtualRightFingerPrevValueX + 1;
        public const byte VarVirtualRightFingerPrevValueY = VarVirtualRightFingerCurValueX + 1;
        public const byte VarVirtualRightFingerCurValueY = VarVirtualRightFingerPrevValueY + 1;
        /// <summary>
        /// The finger Id slots at the end of the touch group are 170 to 172.
        /// </summary>
        public const byte VarVirtualLeftFingerId = VarVirtualRightFingerCurValueY + 1;
        public const byte VarVirtualRightFingerId = VarVirtualLeftFingerId + 1;
        public const byte VarVirtualLeftFingerTempId = VarVirtualRightFingerId + 1;

        /// <summary>
        /// Virtual stick group: four cells, 157 to 160.
        /// </summary>
        public const byte VarVirtualStickPressTime = VarMacroReusableIndex;
        public const byte VarVirtualStickInitialSpeed = VarVirtualStickPressTime + 1;
        public const byte VarVirtualStickAcceleration = VarVirtualStickInitialSpeed + 1;
        public const byte VarVirtualStickPressTimeCorrection = VarVirtualStickAcceleration + 1;

        //Поля, служащие для записи в переменные транслятора пресетов макросов в случае с гироскопом
        public const byte VarGyroModeYZLocal = VarMacroReusableIndex;
        /// <summary>
        /// Gyro group: mode and tilt state at 157 to 160, result and thresholds at 161 to 164, axis
        /// values at 165 to 167, previous values at 168 to 170 and deltas at 171 to 173.
        /// </summary>
        public const byte VarGyroModeYZLocalPrev = VarGyroModeYZLocal + 1;
        public const byte VarGyroTiltDisabledLocal = VarGyroModeYZLocalPrev + 1;
        public const byte VarGyroTiltDisabledPrev = VarGyroTiltDisabledLocal + 1;
        public const byte VarGyroAxisResult = VarGyroTiltDisabledPrev + 1;
        public const byte VarGyroAxisThresholdLow = VarGyroAxisResult + 1;
        public const byte VarGyroAxisThresholdMed = VarGyroAxisThresholdLow + 1;
        public const byte VarGyroAxisThresholdHigh = VarGyroAxisThresholdMed + 1;
        /// <summary>
        /// Each axis has three slots spaced three apart. For example X uses 165 for the value, 168
        /// for the previous value and 171 for the delta.
        /// </summary>
        public const byte VarGyroAxisX = VarGyroAxisThresholdHigh + 1;
        public const byte VarGyroAxisY = VarGyroAxisX + 1;
        public const byte VarGyroAxisZ = VarGyroAxisY + 1;
        public const byte VarGyroAxisXPrev = VarGyroAxisZ + 1;
        public const byte VarGyroAxisYPrev = VarGyroAxisXPrev + 1;
        public const byte VarGyroAxisZPrev = VarGyroAxisYPrev + 1;
        public const byte VarGyroAxisXDelta = VarGyroAxisZPrev + 1;
        public const byte VarGyroAxisYDelta = VarGyroAxisXDelta + 1;
        public const byte VarGyroAxisZDelta = VarGyroAxisYDelta + 1;

        //Поля, служащие для записи в переменные транслятора пресетов макросов в случае с аналоговой осью
        public const byte VarSingleAxisResult = VarMacroReusableIndex;
        /// <summary>
        /// Single-axis group: result at 157 and the low, medium and high thresholds at 158 to 160.
        /// </summary>
        public const byte VarSingleAxisThresholdLow = VarSingleAxisResult + 1;
        public const byte VarSingleAxisThresholdMed = VarSingleAxisThresholdLow + 1;
        public const byte VarSingleAxisThresholdHigh = VarSingleAxisThresholdMed + 1;

        /// <summary>
        /// The analog group continues from the single-axis slots rather than restarting at the
        /// base, so it takes 161 to 170 and both sets can hold values at the same time.
        /// </summary>
        public const byte VarAnalogGroupAxisZoneResult = VarSingleAxisThresholdHigh + 1;
        public const byte VarAnalogGroupAxisDirectionResult = VarAnalogGroupAxisZoneResult + 1;
        public const byte VarAnalogGroupAxisAngleSensitivityX = VarAnalogGroupAxisDirectionResult + 1;
        public const byte VarAnalogGroupAxisAngleSensitivityY = VarAnalogGroupAxisAngleSensitivityX + 1;
        public const byte VarAnalogGroupAxisThresholdLowX = VarAnalogGroupAxisAngleSensitivityY + 1;
        public const byte VarAnalogGroupAxisThresholdLowY = VarAnalogGroupAxisThresholdLowX + 1;
        public const byte VarAnalogGroupAxisThresholdMedX = VarAnalogGroupAxisThresholdLowY + 1;
        public const byte VarAnalogGroupAxisThresholdMedY = VarAnalogGroupAxisThresholdMedX + 1;
        public const byte VarAnalogGroupAxisThresholdHighX = VarAnalogGroupAxisThresholdMedY + 1;
        public const byte VarAnalogGroupAxisThresholdHighY = VarAnalogGroupAxisThresholdHighX + 1;

        //Поля, служащие для записи в переменные транслятора пресетов макросов в случае с динамическим перебиндом
        public const byte VarPhysSlotLocal = VarMacroReusableIndex;
        /// <summary>
        /// Dynamic rebind uses only two cells, 157 and 158.
        /// </summary>
        public const byte VarPhysSlotNew = VarPhysSlotLocal + 1;

        //Поля, служащие для записи в переменные транслятора пресетов макросов в случае с общими кнопками
        public const byte VarVirtualGlobalButtonBase = VarMacroReusableIndex;
        /// <summary>
        /// Global button group: flags at 158 to 162 after the base cell at 157.
        /// </summary>
        public const byte VarVirtualGlobalButtonJumpToLayerExecuted = VarVirtualGlobalButtonBase + 1;
        public const byte VarVirtualGlobalButtonJumpToLayerExecutedDoubleActivator = VarVirtualGlobalButtonJumpToLayerExecuted + 1;
        public const byte VarVirtualGlobalButtonJumpToLayerExecutedTripleActivator = VarVirtualGlobalButtonJumpToLayerExecutedDoubleActivator + 1;
        public const byte VarVirtualGlobalButtonConvertToVirtual = VarVirtualGlobalButtonJumpToLayerExecutedTripleActivator + 1;
        public const byte VarVirtualGlobalButtonBaseCheckReleaseForExit = VarVirtualGlobalButtonConvertToVirtual + 1;
        /// <summary>
        /// Layer slots run from Layer0 at 163 to Layer0 + 12 at 175, which is 13 cells. The mapping
        /// layers (176 to 188) and the mapping-lock layers (189 to 201) follow with the same
        /// 13-cell width.
        /// </summary>
        public const byte VarVirtualGlobalButtonLayer0 = VarVirtualGlobalButtonBaseCheckReleaseForExit + 1;
        //последняя ячейка памяти для хранения слоев ОБ - "VarVirtualGlobalButtonLayer0 + N (N = 1..12)" = VarVirtualGlobalButtonLayerLast
        public const byte VarVirtualGlobalButtonLayerLast = VarVirtualGlobalButtonLayer0 + 12;

        //Поля, служащие для записи в переменные транслятора пресетов макросов в случае с общими кнопками для мэппинга
        public const byte VarVirtualGlobalButtonMappingLayer0 = VarVirtualGlobalButtonLayerLast + 1;
        //последняя ячейка памяти для хранения слоев мэппинга ОБ - "VarVirtualGlobalButtonMappingLayer0 + N (N = 1..12)" = VarVirtualGlobalButtonMappingLayerLast
        public const byte VarVirtualGlobalButtonMappingLayerLast = VarVirtualGlobalButtonMappingLayer0 + 12;

        //Поля, служащие для записи в переменные транслятора пресетов макросов в случае с общими кнопками для мэппинга - механизм блокировки мэппинга
        public const byte VarVirtualGlobalButtonMappingLockLayer0 = VarVirtualGlobalButtonMappingLayerLast + 1;
        //последняя ячейка памяти для хранения слоев мэппинга ОБ - "VarVirtualGlobalButtonMappingLockLayer0 + N (N = 1..12)" = VarVirtualGlobalButtonMappingLockLayerLast
        public const byte VarVirtualGlobalButtonMappingLockLayerLast = VarVirtualGlobalButtonMappingLockLayer0 + 12;

        /// <summary>
        /// The global button group reaches furthest of all the slot groups, so its last cell, 201,
        /// marks the end of the reusable area. The spring group ends at 175 and the gyro group at
        /// 173.
        /// </summary>
        private const byte VarMacroReusableVarsLastIndex = VarVirtualGlobalButtonMappingLockLayerLast;

        /// <summary>
        /// Evaluates to 202, the count of cells from 0 through the last reusable cell.
        /// </summary>
        public const byte VarMaxInUse = VarMacroReusableVarsLastIndex + 1; //+1 - последняя ячейка памяти, входящая в массив переменных транслятора пресетов макросов

        /// <summary>
        /// Largest byte value. VarMaxInUse (202) stays below it.
        /// </summary>
        public const Byte MaxVars = 255;

        #region Макросы ответной реакции на действие пользователя

        #region Макросы ответной реакции на действие пользователя: Варианты завершения обработки макроса

        //Макрос ответной реакции на действие пользователя:
        //                          **ПРИЧИНА**                             -> **ДЕЙСТВИЕ**
        //Отжатие всех нажатых клавиш /кнопоккроме маски/OneKeyPause при   -> Завершение обработки макроса
        //нажатии /кнопок маски /OneKeyPause
        public const byte MacroRetIndex = 0;

        //Макрос ответной реакции на действие пользователя:
        //                          **ПРИЧИНА**                             -> **ДЕЙСТВИЕ**
        //Для повтора макроса при переходе с/на плавающего слоя, при       -> 1) Завершение обработки макроса
        //активации/деактивации "канала ввода", а так же при внезапном     -> 2) Сбросить механизм ожидания, т.к. следующий
        //включении/выключении GTSX обратном макроса                       -> макрос должен выполниться мгновенно.
        public const byte MacroResetAndRetIndex = 1;

        //Макрос ответной реакции на действие пользователя:
        //                          **ПРИЧИНА**                             -> **ДЕЙСТВИЕ**
        //Для остановки макроса при нажатии GTS+                           -> 1) Встать в режим ожидания отжатия кнопок маски, а так же кнопки OneKeyPause/OneKeyCustomPause
        //                                                                 -> 2) После чего завершить обработку макроса
        public const byte MacroStopPressMacroIndex = 3;

        //Макрос ответной реакции на действие пользователя:
        //                          **ПРИЧИНА**                             -> **ДЕЙСТВИЕ**
        //Для остановки макроса и повтора с новыми параметрами при         -> 1) Встать в режим ожидания отжатия кнопок маски, а так же кнопки OneKeyPause/OneKeyCustomPause
        //переключения/перезапуска игровых профилей в случае, когда        -> 2) После чего завершить обработку макроса
        //макрос выполняется в данный момент
        public const byte MacroStopPressMacroAndRetIndex = 5;

        //Макрос ответной реакции на действие пользователя:
        //                          **ПРИЧИНА**                             -> **ДЕЙСТВИЕ**
        //Для остановки макроса и повтора с новыми параметрами при         -> 1) Встать в режим ожидания отжатия кнопок маски, а так же кнопки OneKeyPause/OneKeyCustomPause
        //переключения/перезапуска игровых профилей в случае, когда        -> 2) После чего завершить обработку макроса
        //макрос выполняется в данный момент
        public const byte MacroStopPressMacroResetAndRetIndex = 7;

        //Макрос ответной реакции на действие пользователя:
        //                          **ПРИЧИНА**                             -> **ДЕЙСТВИЕ**
        //Каналы ввода для мыши:                                           -> На кнопках отжатия кнопок маски, а так же кнопки 
        //1) Режимы мэппинга WASD и WASD360, достигли конца траектории     -> OneKeyPause/OneKeyCustomPause, 
        //при фиксированном значении углового ускорения                    -> виртуального штифта разблокируются
        public const byte MacroExecuteReleaseIndex = 8;

        /// <summary>
        /// The fixed response macro indices above are 0, 1, 3, 5, 7 and 8, all below this start
        /// index of 55.
        /// </summary>
        public const byte MacroStartIndex = 55;

        #endregion

        #region Макросы ответной реакции на действие пользователя: Задержки используемые в ответе на действие пользователя.

        //Нельзя отжимать виртуальные кнопки пока не отпущена на соответвтующая кнопка маски
        public const byte MaskWaitOnRelease = 20;

        //Ожидание отпускания после долгого нажатия для блокировки виртуальных джойстиков
        public const byte MaskWaitOnLongPressTimeRelease = 70;

        //Нельзя отжимать кнопки виртуального геймпада пока не отпущена на соответвтующая кнопка маски
        public const byte VirtualGamepadWaitOnRelease = 20;

        //Задержка на отжатие US_Center_Right/US_Center_Left для mouse scrolls в эмуляции геймпада
        public const byte MouseScrollVirtualGamepadDelay = 50;

        //Ожидание отпускания/нажатия GTS перед ответом на отпускание/нажатие кнопки параллельного макроса
        public const byte StartActivatorDelayOnRelease = 20;

        //Нельзя отжимать US_Macro_OneKey пока не отпущена кнопка запуска
        public const byte OneKeyPauseOnRelease = 10;

        //Нельзя отжимать US_Macro_OneKeyCustom пока не отпущена кнопка запуска
        public const byte OneKeyCustomPauseOnRelease = 20;

        #endregion

        #endregion Макросы ответной реакции на действие пользователя

        //нет мэппинга общей кнопки
        public const int JALRALIA_GAMEPAD_TRIGGER_MAPPING_NONE = 0;

        //триггер виртуального геймпада Левый Триггер
        public const int JALRALIA_GAMEPAD_TRIGGER_MAPPING_LEFT = 33;

        //триггер виртуального геймпада Правый Триггер
        public const int JALRALIA_GAMEPAD_TRIGGER_MAPPING_RIGHT = 34;

        //нет мэппинга общей кнопки
        public const int JALRALIA_GAMEPAD_STICK_MAPPING_NONE = 0;

        //осевая левого стика (влево-вправо-центр) виртуального геймпада X
        public const int JALRALIA_GAMEPAD_STICK_MAPPING_LEFT_X = 35;

        //осевая левого стика (вверх-вниз-центр) виртуального геймпада Y
        public const int JALRALIA_GAMEPAD_STICK_MAPPING_LEFT_Y = 36;

        //осевая правого стика (влево-вправо-центр) виртуального геймпада X
        public const int JALRALIA_GAMEPAD_STICK_MAPPING_RIGHT_X = 37;

        //осевая правого стика (вверх-вниз-центр) виртуального геймпада Y
        public const int JALRALIA_GAMEPAD_STICK_MAPPING_RIGHT_Y = 38;

        //осевая левого стика инвертированная (влево-вправо-центр) виртуального геймпада X 
        public const int JALRALIA_GAMEPAD_STICK_MAPPING_LEFT_X_INVERTED = 39;

        //осевая левого стика инвертированная (вверх-вниз-центр) виртуального геймпада Y
        public const int JALRALIA_GAMEPAD_STICK_MAPPING_LEFT_Y_INVERTED = 40;

        //осевая правого стика инвертированная (влево-вправо-центр) виртуального геймпада X 
        public const int JALRALIA_GAMEPAD_STICK_MAPPING_RIGHT_X_INVERTED = 41;

        //осевая правого стика инвертированная (вверх-вниз-центр) виртуального геймпада Y
        public const int JALRALIA_GAMEPAD_STICK_MAPPING_RIGHT_Y_INVERTED = 42;
        #endregion
    }
}
