/*
 * Checks by reflection that the service pipe structs marshal to the sizes in ServiceStructSizes.
 * Each constant ending in _SIZE is matched to the BelsaZo type of the same name, and a plain
 * struct must marshal to the stated size. A struct holding a union or profile must instead place
 * that field at the stated prefix offset, and the two union types are measured through their
 * gamepad views. A second check compares the controller profile's field offsets and sizes with
 * RewasdControllerProfileSizes.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using BelsaZo;
using XBEliteWPF.Infrastructure.XBEliteService;
using Xunit;

namespace Tests.Protocol
{
    /// <summary>
    /// The structs sent over the service pipe against the sizes and offsets the size table states.
    /// </summary>
    public class ServiceStructSizeTests
    {
        // Structs holding a union (remap or state) or a profile: the bytes before that field are
        // the message as the service sees it; the union is written and read by hand.
        private static readonly (Type type, string field, int prefix)[] UnionBearing =
        {
            (typeof(REWASD_CONTROLLER_PROFILE), "Remap", ServiceStructSizes.REWASD_CONTROLLER_PROFILE_without_union_SIZE),
            (typeof(REWASD_GET_CONTROLLER_STATE_RESPONSE), "State", ServiceStructSizes.REWASD_GET_CONTROLLER_STATE_RESPONSE_without_union_SIZE),
            (typeof(REWASD_SET_CONTROLLER_STATE_REQUEST), "State", ServiceStructSizes.REWASD_SET_CONTROLLER_STATE_REQUEST_without_union_SIZE),
            (typeof(REWASD_ADD_PROFILE_REQUEST), "Profile", ServiceStructSizes.REWASD_ADD_PROFILE_REQUEST_SIZE_without_profile_SIZE),
            (typeof(REWASD_GET_PROFILE_RESPONSE), "Profile", ServiceStructSizes.REWASD_GET_PROFILE_RESPONSE_SIZE - ServiceStructSizes.REWASD_CONTROLLER_PROFILE_SIZE),
            (typeof(REWASD_GET_PROFILE_STATE_RESPONSE), "VirtualControllerState", ServiceStructSizes.REWASD_GET_PROFILE_STATE_RESPONSE_SIZE - ServiceStructSizes.REWASD_CONTROLLER_STATE_SIZE),
        };

        /// <summary>
        /// These are skipped in the loop; after it, each is checked through its gamepad view
        /// instead.
        /// </summary>
        private static readonly Type[] Unions = { typeof(JALRALIA_KERNEL_REMAP), typeof(REWASD_CONTROLLER_STATE) };

        [Fact]
        public void EveryStatedStructSizeHolds()
        {
            var checkedCount = 0;
            var assembly = typeof(REWASD_CONTROLLER_PROFILE).Assembly;
            foreach (var constant in typeof(ServiceStructSizes).GetFields().Where(f => f.Name.EndsWith("_SIZE")))
            {
                // Stripping _SIZE gives the type name; constants such as
                // REWASD_CONTROLLER_PROFILE_without_union_SIZE name no type, so the lookup returns
                // null and they are skipped.
                var type = assembly.GetType("BelsaZo." + constant.Name.Substring(0, constant.Name.Length - "_SIZE".Length));
                if (type == null || type.IsEnum)
                    continue;
                int stated = (int)constant.GetRawConstantValue();
                if (Unions.Contains(type))
                    continue;

                // With no match, FirstOrDefault returns the default tuple, whose type is null,
                // hence the null test below.
                var union = UnionBearing.FirstOrDefault(u => u.type == type);
                if (union.type != null)
                    Assert.Equal(union.prefix, (int)Marshal.OffsetOf(type, union.field));
                else
                    Assert.Equal(stated, Marshal.SizeOf(type));
                checkedCount++;
            }

            // Union views fit the 128-byte union block.
            Assert.Equal(ServiceStructSizes.JALRALIA_KERNEL_REMAP_SIZE, Marshal.SizeOf<JALRALIA_KERNEL_REMAP_Gamepad>());
            Assert.Equal(ServiceStructSizes.REWASD_CONTROLLER_STATE_SIZE, Marshal.SizeOf<REWASD_CONTROLLER_STATE_Gamepad>());
            // Guards against the name lookup finding too few types, in which case the loop would
            // pass while checking little.
            Assert.True(checkedCount > 50, $"only {checkedCount} structs checked");
        }

        [Fact]
        public void ProfileFieldsSitWhereTheSizeTableSays()
        {
            // RewasdControllerProfileSizes looks the names up in ServiceStructSizes by reflection.
            var offsets = typeof(REWASD_CONTROLLER_PROFILE).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .Select(f => (int)Marshal.OffsetOf<REWASD_CONTROLLER_PROFILE>(f.Name)).ToList();
            foreach (var field in new[] { "Type", "VirtualType", "Id", "HiddenControllersMask", "NumMacroButtons", "PowerDownTimeout", "Reserved", "Global", "ProfileVariables", "Buttons", "Macros", "Remap" })
            {
                int offset = RewasdControllerProfileSizes.GetServiceStructMemberOffset("REWASD_CONTROLLER_PROFILE", field);
                int size = RewasdControllerProfileSizes.GetServiceStructMemberSize("REWASD_CONTROLLER_PROFILE", field);

                Assert.Equal(offset, (int)Marshal.OffsetOf<REWASD_CONTROLLER_PROFILE>(field));
                if (field != "Remap")
                    Assert.Equal(size, offsets.Where(o => o > offset).Min() - offset);
            }
        }
    }
}
