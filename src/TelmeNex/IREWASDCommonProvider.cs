/*
 * Lists the device kinds and feature flags that usage statistics report. Both enums number their
 * members from 0 in declared order, so inserting a member changes the numbers of every member
 * after it.
 */
namespace TelmeNex
{
  public enum REWASD_STATS_DEVICE_TYPE
  {
    Mouse,
    Keyboard,
    XboxElite,
    XboxOne,
    Xbox360,
    DS4,
    DS3,
    Nav,
    JoyCon,
    SwitchPro,
    Stadia,
    Logitech,
    Steam,
    GameCube,
    Azeron,
    DualSense,
    NvidiaShield,
    Android,
    SNES,
    Generic,
    DualAnalog,
    Wii,
    Flydigi,
    NSO,
    Engine,
    RazerWolverine2,
    GameSir,
    Hori,
  }

  public enum REWASD_STATS_FEATURE_FLAG
  {
    VirtualGamepadOnly,
    VirtualBTGamepadOnly,
    AdvancedMapping,
    Combo,
    RapidFire,
    BasicRemap,
    Slot,
    MobileController,
  }
}
