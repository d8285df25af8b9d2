/*
 * Copies controller settings into the 2.1 XML config model and reads them back. It covers stick
 * deflection curve points and the zone thresholds of the sticks and triggers. The Fill methods
 * build any missing nodes through the find-or-create Get helpers with createIfNotExist left true.
 * The read-side GetStickZones and GetTriggerZones pass false, so reading never adds nodes to the
 * model. One ushort thresholds array is shared by both directions: indices 0-5 hold the stick zone
 * x values (left then right, each as low/med/high), 6-11 hold the trigger zones in the same order,
 * and 12-17 hold the stick zone y values. The activator helpers find list items by comparing their
 * order string with an int.
 */
using System;
using System.Collections.Generic;
using XBEliteWPF.Infrastructure;
using XBEliteWPF.Infrastructure.reWASDMapping.KeyScanCodes;
using XBEliteWPF.Utils;
using XBEliteWPF.Utils.XBUtilModel;
using System.Xml;
using XBEliteWPF.Utils.Wrappers;

namespace reWASDCommon.Infrastructure.XML
{
	public partial class reWASDconfigWrapper_2_1
	{
		/// <summary>
		/// Writes a four-point deflection curve for each axis into the stick's curve points, keyed
		/// by id "1" to "4". The curve is first checked for order, then written as two or four XML
		/// points depending on which input points coincide. Both HorizontalPoint and VerticalPoint
		/// must have at least four entries.
		/// </summary>
		private void FillStickDeflection(reWASDConfigXML_2_1.stick currStick, JALRALIA_GAMEPAD_STICK_DEFLECTION_NPROPCHANGE stickDeflection)
		{
			// Ids "1" and "2" are created on both axes up front because every branch below writes
			// them; ids "3" and "4" are only created in the last branch.
			if (!currStick.curves.horizontal.Exists((reWASDConfigXML_2_1.point x) => x.id == "1"))
			{
				currStick.curves.horizontal.Add(new reWASDConfigXML_2_1.point
				{
					id = "1"
				});
			}
			if (!currStick.curves.horizontal.Exists((reWASDConfigXML_2_1.point x) => x.id == "2"))
			{
				currStick.curves.horizontal.Add(new reWASDConfigXML_2_1.point
				{
					id = "2"
				});
			}
			if (!currStick.curves.vertical.Exists((reWASDConfigXML_2_1.point x) => x.id == "1"))
			{
				currStick.curves.vertical.Add(new reWASDConfigXML_2_1.point
				{
					id = "1"
				});
			}
			if (!currStick.curves.vertical.Exists((reWASDConfigXML_2_1.point x) => x.id == "2"))
			{
				currStick.curves.vertical.Add(new reWASDConfigXML_2_1.point
				{
					id = "2"
				});
			}
			// Checks each adjacent pair (0-1, 1-2, 2-3) on both axes, so i stops at 2. If travel
			// or value drops between any pair, the whole curve is replaced with defaults and the
			// check stops, so the code below always sees non-decreasing points.
			for (int i = 0; i < 3; i++)
			{
				if (stickDeflection.HorizontalPoint[i].TravelDistance > stickDeflection.HorizontalPoint[i + 1].TravelDistance || stickDeflection.HorizontalPoint[i].NewValue > stickDeflection.HorizontalPoint[i + 1].NewValue || stickDeflection.VerticalPoint[i].TravelDistance > stickDeflection.VerticalPoint[i + 1].TravelDistance || stickDeflection.VerticalPoint[i].NewValue > stickDeflection.VerticalPoint[i + 1].NewValue)
				{
					// The default curve has points 0 and 1 at travel 8190 / value 8195 and points
					// 2 and 3 at 24575 / 24575. The vertical points take the horizontal values, so
					// this default also meets the two-point condition tested next.
					stickDeflection.HorizontalPoint[0].TravelDistance = 8190;
					stickDeflection.HorizontalPoint[0].NewValue = 8195;
					stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
					stickDeflection.HorizontalPoint[2].TravelDistance = 24575;
					stickDeflection.HorizontalPoint[2].NewValue = 24575;
					stickDeflection.HorizontalPoint[3] = stickDeflection.HorizontalPoint[2];
					stickDeflection.VerticalPoint[0] = stickDeflection.HorizontalPoint[0];
					stickDeflection.VerticalPoint[1] = stickDeflection.HorizontalPoint[1];
					stickDeflection.VerticalPoint[2] = stickDeflection.HorizontalPoint[2];
					stickDeflection.VerticalPoint[3] = stickDeflection.HorizontalPoint[3];
					break;
				}
			}
			// These lookups run after the creation steps above, so all four normally hold objects;
			// the null checks below only skip a write when a lookup finds nothing.
			reWASDConfigXML_2_1.point curveHpoint = currStick.curves.horizontal.Find((reWASDConfigXML_2_1.point x) => x.id == "1");
			reWASDConfigXML_2_1.point curveVpoint = currStick.curves.vertical.Find((reWASDConfigXML_2_1.point x) => x.id == "1");
			reWASDConfigXML_2_1.point curveHpoint2 = currStick.curves.horizontal.Find((reWASDConfigXML_2_1.point x) => x.id == "2");
			reWASDConfigXML_2_1.point curveVpoint2 = currStick.curves.vertical.Find((reWASDConfigXML_2_1.point x) => x.id == "2");
			// Two-point shape: input points 0 and 1 are equal, and so are points 2 and 3. Only the
			// horizontal points are tested; the vertical side is written from its own indices 0
			// and 2. For example, the default above gives XML point 1 = 8195/8190 and XML point 2
			// = 24575/24575.
			if (stickDeflection.HorizontalPoint[0].TravelDistance == stickDeflection.HorizontalPoint[1].TravelDistance && stickDeflection.HorizontalPoint[0].NewValue == stickDeflection.HorizontalPoint[1].NewValue && stickDeflection.HorizontalPoint[2].TravelDistance == stickDeflection.HorizontalPoint[3].TravelDistance && stickDeflection.HorizontalPoint[2].NewValue == stickDeflection.HorizontalPoint[3].NewValue)
			{
				if (curveHpoint != null)
				{
					curveHpoint.value = stickDeflection.HorizontalPoint[0].NewValue.ToString();
					curveHpoint.travel = stickDeflection.HorizontalPoint[0].TravelDistance.ToString();
				}
				if (curveVpoint != null)
				{
					curveVpoint.value = stickDeflection.VerticalPoint[0].NewValue.ToString();
					curveVpoint.travel = stickDeflection.VerticalPoint[0].TravelDistance.ToString();
				}
				if (curveHpoint2 != null)
				{
					curveHpoint2.value = stickDeflection.HorizontalPoint[2].NewValue.ToString();
					curveHpoint2.travel = stickDeflection.HorizontalPoint[2].TravelDistance.ToString();
				}
				if (curveVpoint2 != null)
				{
					curveVpoint2.value = stickDeflection.VerticalPoint[2].NewValue.ToString();
					curveVpoint2.travel = stickDeflection.VerticalPoint[2].TravelDistance.ToString();
				}
			}
			else if (stickDeflection.HorizontalPoint[0].TravelDistance != stickDeflection.HorizontalPoint[1].TravelDistance && stickDeflection.HorizontalPoint[0].NewValue != stickDeflection.HorizontalPoint[1].NewValue && stickDeflection.HorizontalPoint[1].TravelDistance == stickDeflection.HorizontalPoint[2].TravelDistance && stickDeflection.HorizontalPoint[1].NewValue == stickDeflection.HorizontalPoint[2].NewValue && stickDeflection.HorizontalPoint[2].TravelDistance == stickDeflection.HorizontalPoint[3].TravelDistance && stickDeflection.HorizontalPoint[2].NewValue == stickDeflection.HorizontalPoint[3].NewValue)
			{
				// Reached when points 0 and 1 differ in both travel and value while points 1, 2
				// and 3 coincide. The same two XML points are written from indices 0 and 2.
				if (curveHpoint != null)
				{
					curveHpoint.value = stickDeflection.HorizontalPoint[0].NewValue.ToString();
					curveHpoint.travel = stickDeflection.HorizontalPoint[0].TravelDistance.ToString();
				}
				if (curveVpoint != null)
				{
					curveVpoint.value = stickDeflection.VerticalPoint[0].NewValue.ToString();
					curveVpoint.travel = stickDeflection.VerticalPoint[0].TravelDistance.ToString();
				}
				if (curveHpoint2 != null)
				{
					curveHpoint2.value = stickDeflection.HorizontalPoint[2].NewValue.ToString();
					curveHpoint2.travel = stickDeflection.HorizontalPoint[2].TravelDistance.ToString();
				}
				if (curveVpoint2 != null)
				{
					curveVpoint2.value = stickDeflection.VerticalPoint[2].NewValue.ToString();
					curveVpoint2.travel = stickDeflection.VerticalPoint[2].TravelDistance.ToString();
				}
				// After the XML is filled, the caller's deflection data is also changed here, so
				// the object passed in no longer matches what it held on entry.
				stickDeflection.HorizontalPoint[1] = stickDeflection.HorizontalPoint[0];
				stickDeflection.VerticalPoint[1] = stickDeflection.HorizontalPoint[1];
			}
			else
			{
				// Any other shape is written as four points. Id "3" is always added here; id "4"
				// is added only when the last two points differ on either axis.
				if (!currStick.curves.horizontal.Exists((reWASDConfigXML_2_1.point x) => x.id == "3"))
				{
					currStick.curves.horizontal.Add(new reWASDConfigXML_2_1.point
					{
						id = "3"
					});
				}
				if (!currStick.curves.vertical.Exists((reWASDConfigXML_2_1.point x) => x.id == "3"))
				{
					currStick.curves.vertical.Add(new reWASDConfigXML_2_1.point
					{
						id = "3"
					});
				}
				// If points 2 and 3 coincide on both axes, id "4" is not created and
				// curveHpoint4/curveVpoint4 stay null. A point "4" left over from earlier data
				// would still be found below and overwritten with index 3.
				if (stickDeflection.HorizontalPoint[3].TravelDistance != stickDeflection.HorizontalPoint[2].TravelDistance || stickDeflection.HorizontalPoint[3].NewValue != stickDeflection.HorizontalPoint[2].NewValue || stickDeflection.VerticalPoint[3].TravelDistance != stickDeflection.VerticalPoint[2].TravelDistance || stickDeflection.VerticalPoint[3].NewValue != stickDeflection.VerticalPoint[2].NewValue)
				{
					if (!currStick.curves.horizontal.Exists((reWASDConfigXML_2_1.point x) => x.id == "4"))
					{
						currStick.curves.horizontal.Add(new reWASDConfigXML_2_1.point
						{
							id = "4"
						});
					}
					if (!currStick.curves.vertical.Exists((reWASDConfigXML_2_1.point x) => x.id == "4"))
					{
						currStick.curves.vertical.Add(new reWASDConfigXML_2_1.point
						{
							id = "4"
						});
					}
				}
				reWASDConfigXML_2_1.point curveHpoint3 = currStick.curves.horizontal.Find((reWASDConfigXML_2_1.point x) => x.id == "3");
				reWASDConfigXML_2_1.point curveVpoint3 = currStick.curves.vertical.Find((reWASDConfigXML_2_1.point x) => x.id == "3");
				reWASDConfigXML_2_1.point curveHpoint4 = currStick.curves.horizontal.Find((reWASDConfigXML_2_1.point x) => x.id == "4");
				reWASDConfigXML_2_1.point curveVpoint4 = currStick.curves.vertical.Find((reWASDConfigXML_2_1.point x) => x.id == "4");
				// In this branch XML ids 1-4 map one to one onto indices 0-3. In the two-point
				// branches, XML id 2 takes index 2 instead.
				if (curveHpoint != null)
				{
					curveHpoint.value = stickDeflection.HorizontalPoint[0].NewValue.ToString();
					curveHpoint.travel = stickDeflection.HorizontalPoint[0].TravelDistance.ToString();
				}
				if (curveVpoint != null)
				{
					curveVpoint.value = stickDeflection.VerticalPoint[0].NewValue.ToString();
					curveVpoint.travel = stickDeflection.VerticalPoint[0].TravelDistance.ToString();
				}
				if (curveHpoint2 != null)
				{
					curveHpoint2.value = stickDeflection.HorizontalPoint[1].NewValue.ToString();
					curveHpoint2.travel = stickDeflection.HorizontalPoint[1].TravelDistance.ToString();
				}
				if (curveVpoint2 != null)
				{
					curveVpoint2.value = stickDeflection.VerticalPoint[1].NewValue.ToString();
					curveVpoint2.travel = stickDeflection.VerticalPoint[1].TravelDistance.ToString();
				}
				if (curveHpoint3 != null)
				{
					curveHpoint3.value = stickDeflection.HorizontalPoint[2].NewValue.ToString();
					curveHpoint3.travel = stickDeflection.HorizontalPoint[2].TravelDistance.ToString();
				}
				if (curveVpoint3 != null)
				{
					curveVpoint3.value = stickDeflection.VerticalPoint[2].NewValue.ToString();
					curveVpoint3.travel = stickDeflection.VerticalPoint[2].TravelDistance.ToString();
				}
				if (curveHpoint4 != null)
				{
					curveHpoint4.value = stickDeflection.HorizontalPoint[3].NewValue.ToString();
					curveHpoint4.travel = stickDeflection.HorizontalPoint[3].TravelDistance.ToString();
				}
				if (curveVpoint4 != null)
				{
					curveVpoint4.value = stickDeflection.VerticalPoint[3].NewValue.ToString();
					curveVpoint4.travel = stickDeflection.VerticalPoint[3].TravelDistance.ToString();
				}
			}
		}

		/// <summary>
		/// Creates the left stick and its low/med/high zones if absent, then writes x thresholds
		/// 0-2. A y_value is written only when it differs from its x value (index 12 vs 0, 13 vs 1,
		/// 14 vs 2). With thresholds[0] = thresholds[12] = 3000, the low zone gets value "3000" and
		/// any existing y_value is left as it was.
		/// </summary>
		private void FillLeftStickZones(reWASDConfigXML_2_1.common currNode, ushort[] thresholds)
		{
			reWASDConfigXML_2_1.stick currStick = GetStick(currNode, reWASDConfigXML_2_1.stickName.left);
			reWASDConfigXML_2_1.zone currLowZone = GetStickZone(currStick, reWASDConfigXML_2_1.zoneName.low);
			currLowZone.value = thresholds[0].ToString();
			reWASDConfigXML_2_1.zone currMedZone = GetStickZone(currStick, reWASDConfigXML_2_1.zoneName.med);
			currMedZone.value = thresholds[1].ToString();
			reWASDConfigXML_2_1.zone currHighZone = GetStickZone(currStick, reWASDConfigXML_2_1.zoneName.high);
			currHighZone.value = thresholds[2].ToString();
			if (thresholds[0] != thresholds[12])
			{
				currLowZone.y_value = thresholds[12].ToString();
			}
			if (thresholds[1] != thresholds[13])
			{
				currMedZone.y_value = thresholds[13].ToString();
			}
			if (thresholds[2] != thresholds[14])
			{
				currHighZone.y_value = thresholds[14].ToString();
			}
		}

		/// <summary>
		/// Mirrors FillLeftStickZones for the right stick: x values come from indices 3-5 and y
		/// values from 15-17, with y_value written only when it differs.
		/// </summary>
		private void FillRightStickZones(reWASDConfigXML_2_1.common currNode, ushort[] thresholds)
		{
			reWASDConfigXML_2_1.stick currStick = GetStick(currNode, reWASDConfigXML_2_1.stickName.right);
			reWASDConfigXML_2_1.zone currLowZone = GetStickZone(currStick, reWASDConfigXML_2_1.zoneName.low);
			currLowZone.value = thresholds[3].ToString();
			reWASDConfigXML_2_1.zone currMedZone = GetStickZone(currStick, reWASDConfigXML_2_1.zoneName.med);
			currMedZone.value = thresholds[4].ToString();
			reWASDConfigXML_2_1.zone currHighZone = GetStickZone(currStick, reWASDConfigXML_2_1.zoneName.high);
			currHighZone.value = thresholds[5].ToString();
			if (thresholds[3] != thresholds[15])
			{
				currLowZone.y_value = thresholds[15].ToString();
			}
			if (thresholds[4] != thresholds[16])
			{
				currMedZone.y_value = thresholds[16].ToString();
			}
			if (thresholds[5] != thresholds[17])
			{
				currHighZone.y_value = thresholds[17].ToString();
			}
		}

		/// <summary>
		/// Reverses the two Fill methods without creating nodes. A missing stick leaves all six of
		/// its slots untouched, and a missing or empty value leaves its x slot as it was. A missing
		/// y_value copies the x slot, so a zone saved as "5000" with no y_value reads back as
		/// thresholds[0] = thresholds[12] = 5000. Convert.ToUInt16 throws for text that is not a
		/// number in 0-65535, and the array must have at least 18 entries.
		/// </summary>
		private void GetStickZones(reWASDConfigXML_2_1.common currNode, ref ushort[] thresholds)
		{
			reWASDConfigXML_2_1.stick currLeftStick = GetStick(currNode, reWASDConfigXML_2_1.stickName.left, false);
			if (currLeftStick != null)
			{
				reWASDConfigXML_2_1.zone lowLeftZone = GetStickZone(currLeftStick, reWASDConfigXML_2_1.zoneName.low, false);
				if (!string.IsNullOrEmpty(lowLeftZone?.value))
				{
					thresholds[0] = Convert.ToUInt16(lowLeftZone.value);
				}
				if (!string.IsNullOrEmpty(lowLeftZone?.y_value))
				{
					thresholds[12] = Convert.ToUInt16(lowLeftZone.y_value);
				}
				else
				{
					// The x slot is read first, so this copy takes the value just parsed, or the
					// caller's earlier value if the zone had none.
					thresholds[12] = thresholds[0];
				}
				reWASDConfigXML_2_1.zone medLeftZone = GetStickZone(currLeftStick, reWASDConfigXML_2_1.zoneName.med, false);
				if (!string.IsNullOrEmpty(medLeftZone?.value))
				{
					thresholds[1] = Convert.ToUInt16(medLeftZone.value);
				}
				if (!string.IsNullOrEmpty(medLeftZone?.y_value))
				{
					thresholds[13] = Convert.ToUInt16(medLeftZone.y_value);
				}
				else
				{
					thresholds[13] = thresholds[1];
				}
				reWASDConfigXML_2_1.zone highLeftZone = GetStickZone(currLeftStick, reWASDConfigXML_2_1.zoneName.high, false);
				if (!string.IsNullOrEmpty(highLeftZone?.value))
				{
					thresholds[2] = Convert.ToUInt16(highLeftZone.value);
				}
				if (!string.IsNullOrEmpty(highLeftZone?.y_value))
				{
					thresholds[14] = Convert.ToUInt16(highLeftZone.y_value);
				}
				else
				{
					thresholds[14] = thresholds[2];
				}
			}
			reWASDConfigXML_2_1.stick currRightStick = GetStick(currNode, reWASDConfigXML_2_1.stickName.right, false);
			if (currRightStick != null)
			{
				reWASDConfigXML_2_1.zone lowRigthZone = GetStickZone(currRightStick, reWASDConfigXML_2_1.zoneName.low, false);
				if (!string.IsNullOrEmpty(lowRigthZone?.value))
				{
					thresholds[3] = Convert.ToUInt16(lowRigthZone.value);
				}
				if (!string.IsNullOrEmpty(lowRigthZone?.y_value))
				{
					thresholds[15] = Convert.ToUInt16(lowRigthZone.y_value);
				}
				else
				{
					thresholds[15] = thresholds[3];
				}
				reWASDConfigXML_2_1.zone medRigthZone = GetStickZone(currRightStick, reWASDConfigXML_2_1.zoneName.med, false);
				if (!string.IsNullOrEmpty(medRigthZone?.value))
				{
					thresholds[4] = Convert.ToUInt16(medRigthZone.value);
				}
				if (!string.IsNullOrEmpty(medRigthZone?.y_value))
				{
					thresholds[16] = Convert.ToUInt16(medRigthZone.y_value);
				}
				else
				{
					thresholds[16] = thresholds[4];
				}
				reWASDConfigXML_2_1.zone highRigthZone = GetStickZone(currRightStick, reWASDConfigXML_2_1.zoneName.high, false);
				if (!string.IsNullOrEmpty(highRigthZone?.value))
				{
					thresholds[5] = Convert.ToUInt16(highRigthZone.value);
				}
				if (!string.IsNullOrEmpty(highRigthZone?.y_value))
				{
					thresholds[17] = Convert.ToUInt16(highRigthZone.y_value);
				}
				else
				{
					thresholds[17] = thresholds[5];
				}
			}
		}

		/// <summary>
		/// Triggers store a single value per zone: left uses indices 6-8 and right (below) uses
		/// 9-11, each in low/med/high order. Missing trigger and zone nodes are created.
		/// </summary>
		private void FillLeftTriggerZones(reWASDConfigXML_2_1.common currNode, ushort[] thresholds)
		{
			reWASDConfigXML_2_1.trigger currTrigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.left);
			GetTriggerZone(currTrigger, reWASDConfigXML_2_1.zoneName.low).value = thresholds[6].ToString();
			GetTriggerZone(currTrigger, reWASDConfigXML_2_1.zoneName.med).value = thresholds[7].ToString();
			GetTriggerZone(currTrigger, reWASDConfigXML_2_1.zoneName.high).value = thresholds[8].ToString();
		}

		private void FillRightTriggerZones(reWASDConfigXML_2_1.common currNode, ushort[] thresholds)
		{
			reWASDConfigXML_2_1.trigger currTrigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.right);
			GetTriggerZone(currTrigger, reWASDConfigXML_2_1.zoneName.low).value = thresholds[9].ToString();
			GetTriggerZone(currTrigger, reWASDConfigXML_2_1.zoneName.med).value = thresholds[10].ToString();
			GetTriggerZone(currTrigger, reWASDConfigXML_2_1.zoneName.high).value = thresholds[11].ToString();
		}

		/// <summary>
		/// Reads trigger zones back into indices 6-11 without creating nodes. Absent triggers,
		/// zones or empty values leave their slots unchanged, and non-numeric or out-of-range text
		/// makes Convert.ToUInt16 throw.
		/// </summary>
		private void GetTriggerZones(reWASDConfigXML_2_1.common currNode, ref ushort[] thresholds)
		{
			reWASDConfigXML_2_1.trigger currLeftTrigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.left, false);
			if (currLeftTrigger != null)
			{
				reWASDConfigXML_2_1.zone lowLeftZone = GetTriggerZone(currLeftTrigger, reWASDConfigXML_2_1.zoneName.low, false);
				if (!string.IsNullOrEmpty(lowLeftZone?.value))
				{
					thresholds[6] = Convert.ToUInt16(lowLeftZone.value);
				}
				reWASDConfigXML_2_1.zone medLeftZone = GetTriggerZone(currLeftTrigger, reWASDConfigXML_2_1.zoneName.med, false);
				if (!string.IsNullOrEmpty(medLeftZone?.value))
				{
					thresholds[7] = Convert.ToUInt16(medLeftZone.value);
				}
				reWASDConfigXML_2_1.zone highLeftZone = GetTriggerZone(currLeftTrigger, reWASDConfigXML_2_1.zoneName.high, false);
				if (!string.IsNullOrEmpty(highLeftZone?.value))
				{
					thresholds[8] = Convert.ToUInt16(highLeftZone.value);
				}
			}
			reWASDConfigXML_2_1.trigger currRightTrigger = GetTrigger(currNode, reWASDConfigXML_2_1.triggerName.right, false);
			if (currRightTrigger != null)
			{
				reWASDConfigXML_2_1.zone lowRightZone = GetTriggerZone(currRightTrigger, reWASDConfigXML_2_1.zoneName.low, false);
				if (!string.IsNullOrEmpty(lowRightZone?.value))
				{
					thresholds[9] = Convert.ToUInt16(lowRightZone.value);
				}
				reWASDConfigXML_2_1.zone medRightZone = GetTriggerZone(currRightTrigger, reWASDConfigXML_2_1.zoneName.med, false);
				if (!string.IsNullOrEmpty(medRightZone?.value))
				{
					thresholds[10] = Convert.ToUInt16(medRightZone.value);
				}
				reWASDConfigXML_2_1.zone highRightZone = GetTriggerZone(currRightTrigger, reWASDConfigXML_2_1.zoneName.high, false);
				if (!string.IsNullOrEmpty(highRightZone?.value))
				{
					thresholds[11] = Convert.ToUInt16(highRightZone.value);
				}
			}
		}

		/// <summary>
		/// Find-or-create by button id. When the button is absent and createIfNotExist is false it
		/// returns null; otherwise it adds one and returns the list's own instance. If several
		/// buttons share an id, Find returns the first.
		/// </summary>
		private reWASDConfigXML_2_1.button GetButton(reWASDConfigXML_2_1.common currNode, string strId, bool createIfNotExist = true)
		{
			if (!currNode.button.Exists((reWASDConfigXML_2_1.button x) => x.id == strId))
			{
				if (!createIfNotExist)
				{
					return null;
				}
				currNode.button.Add(new reWASDConfigXML_2_1.button
				{
					id = strId
				});
			}
			return currNode.button.Find((reWASDConfigXML_2_1.button x) => x.id == strId);
		}

		/// <summary>
		/// Same find-or-create pattern as GetButton, keyed by trigger name; the read-side callers
		/// pass false to get null instead of a new node.
		/// </summary>
		private reWASDConfigXML_2_1.trigger GetTrigger(reWASDConfigXML_2_1.common currNode, reWASDConfigXML_2_1.triggerName eTriggerName, bool createIfNotExist = true)
		{
			if (!currNode.trigger.Exists((reWASDConfigXML_2_1.trigger x) => x.name == eTriggerName))
			{
				if (!createIfNotExist)
				{
					return null;
				}
				currNode.trigger.Add(new reWASDConfigXML_2_1.trigger
				{
					name = eTriggerName
				});
			}
			return currNode.trigger.Find((reWASDConfigXML_2_1.trigger x) => x.name == eTriggerName);
		}

		/// <summary>
		/// Find-or-create on the trigger's zones by zone name; currTrigger and its zones list must
		/// be non-null.
		/// </summary>
		private reWASDConfigXML_2_1.zone GetTriggerZone(reWASDConfigXML_2_1.trigger currTrigger, reWASDConfigXML_2_1.zoneName eZoneName, bool createIfNotExist = true)
		{
			if (!currTrigger.zones.Exists((reWASDConfigXML_2_1.zone x) => x.name == eZoneName))
			{
				if (!createIfNotExist)
				{
					return null;
				}
				currTrigger.zones.Add(new reWASDConfigXML_2_1.zone
				{
					name = eZoneName
				});
			}
			return currTrigger.zones.Find((reWASDConfigXML_2_1.zone x) => x.name == eZoneName);
		}

		/// <summary>
		/// Find-or-create on the stick list by stick name; the Fill methods rely on it to add a
		/// stick node the first time one is written.
		/// </summary>
		private reWASDConfigXML_2_1.stick GetStick(reWASDConfigXML_2_1.common currNode, reWASDConfigXML_2_1.stickName eStickName, bool createIfNotExist = true)
		{
			if (!currNode.stick.Exists((reWASDConfigXML_2_1.stick x) => x.name == eStickName))
			{
				if (!createIfNotExist)
				{
					return null;
				}
				currNode.stick.Add(new reWASDConfigXML_2_1.stick
				{
					name = eStickName
				});
			}
			return currNode.stick.Find((reWASDConfigXML_2_1.stick x) => x.name == eStickName);
		}

		/// <summary>
		/// Find-or-create on the stick's analog axis list; currStick.analog must already be
		/// non-null, since nothing here creates it.
		/// </summary>
		private reWASDConfigXML_2_1.stickAxis GetStickAxis(reWASDConfigXML_2_1.stick currStick, reWASDConfigXML_2_1.axisName eAxisName, bool createIfNotExist = true)
		{
			if (!currStick.analog.axis.Exists((reWASDConfigXML_2_1.stickAxis x) => x.name == eAxisName))
			{
				if (!createIfNotExist)
				{
					return null;
				}
				currStick.analog.axis.Add(new reWASDConfigXML_2_1.stickAxis
				{
					name = eAxisName
				});
			}
			return currStick.analog.axis.Find((reWASDConfigXML_2_1.stickAxis x) => x.name == eAxisName);
		}

		/// <summary>
		/// Find-or-create on the stick's zones by zone name, shared by the Fill and read paths for
		/// stick thresholds.
		/// </summary>
		private reWASDConfigXML_2_1.zone GetStickZone(reWASDConfigXML_2_1.stick currStick, reWASDConfigXML_2_1.zoneName eZoneName, bool createIfNotExist = true)
		{
			if (!currStick.zones.Exists((reWASDConfigXML_2_1.zone x) => x.name == eZoneName))
			{
				if (!createIfNotExist)
				{
					return null;
				}
				currStick.zones.Add(new reWASDConfigXML_2_1.zone
				{
					name = eZoneName
				});
			}
			return currStick.zones.Find((reWASDConfigXML_2_1.zone x) => x.name == eZoneName);
		}

		/// <summary>
		/// Find-or-create on the stick's analog direction list; like GetStickAxis it depends on
		/// currStick.analog being present.
		/// </summary>
		private reWASDConfigXML_2_1.direction GetStickDirection(reWASDConfigXML_2_1.stick currStick, reWASDConfigXML_2_1.directionName eDirectionName, bool createIfNotExist = true)
		{
			if (!currStick.analog.direction.Exists((reWASDConfigXML_2_1.direction x) => x.name == eDirectionName))
			{
				if (!createIfNotExist)
				{
					return null;
				}
				currStick.analog.direction.Add(new reWASDConfigXML_2_1.direction
				{
					name = eDirectionName
				});
			}
			return currStick.analog.direction.Find((reWASDConfigXML_2_1.direction x) => x.name == eDirectionName);
		}

		/// <summary>
		/// Matches the scan code's Description against each digitalMappingKeyList member name with
		/// a case-sensitive string compare. On a match it stores that name and returns true;
		/// otherwise the ref string is left unchanged and it returns false. AltDescription is not
		/// checked.
		/// </summary>
		private bool GetDigitalMappingKeyString(KeyScanCodeV2 keyScanCode, ref string digitalMappingKeyString)
		{
			reWASDConfigXML_2_1.digitalMappingKeyList[] enumValues = (reWASDConfigXML_2_1.digitalMappingKeyList[])Enum.GetValues(typeof(reWASDConfigXML_2_1.digitalMappingKeyList));
			for (int i = 0; i < enumValues.Length; i++)
			{
				reWASDConfigXML_2_1.digitalMappingKeyList currValue = enumValues[i];
				if (currValue.ToString() == keyScanCode.Description)
				{
					digitalMappingKeyString = currValue.ToString();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same lookup as GetDigitalMappingKeyString, but against analogMappingKeyList member
		/// names.
		/// </summary>
		private bool GetAnalogMappingKeyString(KeyScanCodeV2 keyScanCode, ref string analogMappingKeyString)
		{
			reWASDConfigXML_2_1.analogMappingKeyList[] enumValues = (reWASDConfigXML_2_1.analogMappingKeyList[])Enum.GetValues(typeof(reWASDConfigXML_2_1.analogMappingKeyList));
			for (int i = 0; i < enumValues.Length; i++)
			{
				reWASDConfigXML_2_1.analogMappingKeyList currValue = enumValues[i];
				if (currValue.ToString() == keyScanCode.Description)
				{
					analogMappingKeyString = currValue.ToString();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns null for a null rumble or an empty amplitude list. Otherwise it returns the
		/// first amplitude with the given name, or null if none matches.
		/// </summary>
		private reWASDConfigXML_2_1.rumbleAmplitude GetRumbleAmplitude(reWASDConfigXML_2_1.rumble currRumble, reWASDConfigXML_2_1.rumbleAmplitudeName eRumbleAmplitudeName)
		{
			if (currRumble == null)
			{
				return null;
			}
			if (currRumble.amplitude.Count == 0)
			{
				return null;
			}
			return currRumble.amplitude.Find((reWASDConfigXML_2_1.rumbleAmplitude x) => x.name == eRumbleAmplitudeName);
		}

		/// <summary>
		/// Equal descriptions, including both null, are not a remap. For a paddle, the decision is
		/// passed to XBUtils.IsPaddleRemaped; any other differing pair counts as a remap.
		/// </summary>
		private bool IsHardwareRemap(GamepadButtonDescription curButtonDescription, GamepadButtonDescription remappedToButtonDescription)
		{
			if (!object.Equals(curButtonDescription, remappedToButtonDescription))
			{
				if (XBUtils.IsPaddle(curButtonDescription))
				{
					return XBUtils.IsPaddleRemaped(curButtonDescription, remappedToButtonDescription);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// For a null list, Count == 0 is false, so control falls to ?.Find, which also yields
		/// null; null and empty lists both return null. Order is matched as text, so order 2
		/// matches "2" but not "02".
		/// </summary>
		private reWASDConfigXML_2_1.activatorRumble GetRumbleInActivator(int order, List<reWASDConfigXML_2_1.activatorRumble> rumbleList)
		{
			if (rumbleList?.Count == 0)
			{
				return null;
			}
			return rumbleList?.Find((reWASDConfigXML_2_1.activatorRumble x) => x.order == order.ToString());
		}

		private reWASDConfigXML_2_1.activatorPause GetPauseInActivator(int order, List<reWASDConfigXML_2_1.activatorPause> pauseList)
		{
			if (pauseList?.Count == 0)
			{
				return null;
			}
			return pauseList?.Find((reWASDConfigXML_2_1.activatorPause x) => x.order == order.ToString());
		}

		/// <summary>
		/// Returns the first key whose order text equals order.ToString(), or null for a null list,
		/// an empty list or no match.
		/// </summary>
		private reWASDConfigXML_2_1.activatorKey GetKeyInActivator(int order, List<reWASDConfigXML_2_1.activatorKey> keyList)
		{
			if (keyList?.Count == 0)
			{
				return null;
			}
			return keyList?.Find((reWASDConfigXML_2_1.activatorKey x) => x.order == order.ToString());
		}

		/// <summary>
		/// Null and empty lists both give false here, since null?.Find(...) is null and null !=
		/// null is false.
		/// </summary>
		private bool IsRumbleInActivatorExist(int order, List<reWASDConfigXML_2_1.activatorRumble> rumbleList)
		{
			if (rumbleList?.Count == 0)
			{
				return false;
			}
			return rumbleList?.Find((reWASDConfigXML_2_1.activatorRumble x) => x.order == order.ToString()) != null;
		}

		private bool IsBreakInActivatorExist(int order, List<reWASDConfigXML_2_1.activatorBreak> breakList)
		{
			if (breakList?.Count == 0)
			{
				return false;
			}
			return breakList?.Find((reWASDConfigXML_2_1.activatorBreak x) => x.order == order.ToString()) != null;
		}

		private bool IsPauseInActivatorExist(int order, List<reWASDConfigXML_2_1.activatorPause> pauseList)
		{
			if (pauseList?.Count == 0)
			{
				return false;
			}
			return pauseList?.Find((reWASDConfigXML_2_1.activatorPause x) => x.order == order.ToString()) != null;
		}

		/// <summary>
		/// Same existence test as the other Is...InActivatorExist helpers, over activator keys.
		/// </summary>
		private bool IsKeyInActivatorExist(int order, List<reWASDConfigXML_2_1.activatorKey> keyList)
		{
			if (keyList?.Count == 0)
			{
				return false;
			}
			return keyList?.Find((reWASDConfigXML_2_1.activatorKey x) => x.order == order.ToString()) != null;
		}

		/// <summary>
		/// Loads the whole file on each call and returns the inner text of the first element with
		/// that tag anywhere in the document. Any exception, such as a missing file or malformed
		/// XML, is swallowed, so failure and no match both return false with value "".
		/// </summary>
		public bool GetNodeValue(string fileName, string nodeName, out string value)
		{
			value = "";
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(fileName);
				XmlNodeList nodeList = doc.GetElementsByTagName(nodeName);
				if (nodeList.Count > 0)
				{
					value = nodeList[0].InnerText;
					return true;
				}
			}
			catch (Exception)
			{
			}
			return false;
		}

		/// <summary>
		/// Converts up to the first four mapping keys into scan-code table indices, matching each
		/// key name against Description or AltDescription. Keys past the fourth are ignored, and
		/// keyBytes needs at least as many entries as keys read, up to four.
		/// </summary>
		private void ReadAnalogKeyBytes(ref byte[] keyBytes, List<reWASDConfigXML_2_1.mappingKey> keyList)
		{
			for (int i = 0; i < keyList.Count; i++)
			{
				if (i < 4)
				{
					keyBytes[i] = (byte)KeyScanCodeV2.GetIndex(Array.Find(KeyScanCodeV2.SCAN_CODE_TABLE, (KeyScanCodeV2 item) => item.Description == keyList[i].name.ToString() || item.AltDescription == keyList[i].name.ToString()));
				}
			}
		}
	}
}
