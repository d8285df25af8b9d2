/*
 * Fixed index ranges and markers for layer numbers. The blocks don't overlap, so a number falls in
 * at most one block.
 */
namespace reWASDCommon.Infrastructure.Enums
{
	public enum LayerType
	{
		LayerStartIndex = 0,
		/// <summary>
		/// The main layer and the four shift layers, numbered 0 to 4 from LayerStartIndex.
		/// </summary>
		Layer0 = LayerStartIndex,
		Layer1 = LayerStartIndex + 1,
		Layer2 = LayerStartIndex + 2,
		Layer3 = LayerStartIndex + 3,
		Layer4 = LayerStartIndex + 4,
		/// <summary>
		/// Normal layers therefore run 0 through 19.
		/// </summary>
		LayerMaxIndex = LayerStartIndex + 19, //20 layers
		LayerConvertToVirtual = LayerStartIndex + 30,
		LayerFlickStick       = LayerStartIndex + 40,
		LayerMainWithShiftInherits = LayerStartIndex + 50, //20 layers

		MappingLayerStartIndex = 70,
		MappingLayerEndIndex = MappingLayerStartIndex + 19, //20 layers
		/// <summary>
		/// Mapping layers span 70 to 89 and lock layers 90 to 109, so JumpToLayerExecuted at 110
		/// comes right after them.
		/// </summary>
		MappingLockLayerStartIndex = 90,
		MappingLockLayerEndIndex = MappingLockLayerStartIndex + 19, //20 layers

		JumpToLayerExecuted = 110, //layer entered by single click activator
		JumpToLayerExecutedDoubleActivator = 111,
		JumpToLayerExecutedTripleActivator = 112,
		JumpToLayerExecutedSingleToggleActivator = 113,

		Base = 150,
		/// <summary>
		/// The group button of a mask condition's source sits on the base layer; the other copy
		/// of that compiler step passes 150 for it.
		/// </summary>
		MacroActivatorVgButtonGroups = Base,
		BaseCustom = 160, //!<base layer for the button with empty mappings and custom keys

		// The names the compiler's virtual-button manager gives the same layers (its traces name
		// them BaseCustom and JumpToLayerExecuted...).
		OnlyThis = BaseCustom,
		LayerActionExecuted = JumpToLayerExecuted,
		LayerActionExecutedDoubleActivator = JumpToLayerExecutedDoubleActivator,
		LayerActionExecutedTripleActivator = JumpToLayerExecutedTripleActivator,

		SlotManager = 170, //!<layer that contain mappings to switch slots

		SlotManagerStopMacroHotkey = 180, //!<layer that forces plugin to quck to base while we have active macro going
	}
}
