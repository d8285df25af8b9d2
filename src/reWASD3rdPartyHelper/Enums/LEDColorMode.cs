/*
 * Lists the animation modes a device LED can be set to, each with a display name and a localized
 * description ID. Constants supplies the timings, and the note above gives the phase order for
 * each animation. The declaration order fixes the numeric values, so None is 0 and Rainbow is 6.
 */
using JalraLia.NET.Common.Utils.Attributes;

namespace reWASD3rdPartyHelper.Enums
{
    //
    // Timing animation semantics:
    // 
    // 1. consistent:
    // schematically: { paused } - { processing - saturation } - { paused } - { processing down to dark } - { paused }
    // 
    // 2. shimmer / fade:
    // schematically: { processing - saturation } - { paused } - { processing down to dark } - { paused }
    // 
    // 3. goeslining breath:
    // * colorize water * for: 1600ms instead of 800ms
    // * then wait on full color: 30ms
    // * then go down to black: same as a shimmer - 800ms
    // * paused: 1000ms; instead of 80ms
    // 
    // 4. heartbeat:
    // * colorize 0 - full color: 80ms
    // * wait on full color: 0ms
    // * first pause: 20ms
    // * then colorize down to 50%: 200ms
    // * second pause: 800ms

    public enum LEDColorMode
    {        
        /// <summary>
        /// None is 0, so an uninitialized LEDColorMode is None; Constants pairs this mode with
        /// solid black.
        /// </summary>
        [LocalizedDescription(4403)] // none
        [System.ComponentModel.Description("None")]
        None,

        /// <summary>
        /// Solid is the default ledColorMode in every SetColor signature, and it is also slot 1's
        /// mode.
        /// </summary>
        [LocalizedDescription(11847)] // solid glow
        [System.ComponentModel.Description("Solid Glow")]
        Solid,

        [LocalizedDescription(11848)] // shimmer
        [System.ComponentModel.Description("Shimmer")]
        Shimmer,

        [LocalizedDescription(11849)] // heartbeat
        [System.ComponentModel.Description("Heartbeat")]
        Heartbeat,

        /// <summary>
        /// Constants gives this mode to both battery warnings and all four shift collections, with
        /// a single delay between flashes.
        /// </summary>
        [LocalizedDescription(11850)] // stroboscope
        [System.ComponentModel.Description("Stroboscope")]
        Stroboscope,

        [LocalizedDescription(11873)] // breath
        [System.ComponentModel.Description("Breath")]
        Breath,

        /// <summary>
        /// Rainbow is the only mode whose main timing is in seconds (LEDRainbowTransitionTimeSec),
        /// and no default in Constants uses it.
        /// </summary>
        [LocalizedDescription(11851)] // rainbow
        [System.ComponentModel.Description("Rainbow")]
        Rainbow
    }
}
