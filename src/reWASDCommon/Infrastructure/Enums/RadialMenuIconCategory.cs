/*
 * Categories for radial-menu icons, each with display text, and JSON stores member names. All is
 * pinned to 0 and the rest count up by one, ending with Building at 20.
 */
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace reWASDCommon.Infrastructure.Enums
{
	[JsonConverter(typeof(StringEnumConverter))]
	public enum RadialMenuIconCategory
	{
		[Description("All")]
		All = 0,
		/// <summary>
		/// Inserting a member anywhere below All shifts every later number by one, so Building
		/// would become 21. Names written to JSON stay the same.
		/// </summary>
		[Description("Empty")]
		Empty,
		[Description("Design")]
		Design,
		[Description("Gaming")]
		Gaming,
		[Description("RPG")]
		RPG,
		[Description("Action")]
		Action,
		[Description("Adventures and Puzzle")]
		AdventuresAndPuzzle,
		[Description("Competitive and Sports")]
		CompetitiveAndSports,
		[Description("Simulation and Strategy")]
		SimulationAndStrategy,
		[Description("Meele")]
		Meele,
		[Description("Range")]
		Range,
		[Description("Rig Out")]
		RigOut,
		[Description("Numbers")]
		Numbers,
		[Description("Letters")]
		Letters,
		[Description("General")]
		General,
		[Description("Streaming")]
		Streaming,
		[Description("VideoEditor")]
		VideoEditor,
		[Description("Arsenal")]
		Arsenal,
		[Description("Magic")]
		Magic,
		[Description("Medicine")]
		Medicine,
		[Description("Building")]
		Building
	}
}
