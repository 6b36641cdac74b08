/*
 * Named bit masks for a 64-bit attribute set. Every constant except NONE is a distinct power of
 * two, so flags combine with bitwise OR and are tested by ANDing against a mask.
 */
namespace ZenbeZo
{
	/// <summary>
	/// Holds only constants. For example, ACTIVE | BIG gives 9, and (9 &amp; BIG) != 0 confirms BIG
	/// is set.
	/// </summary>
	public class ATTR
	{
		/// <summary>
		/// Zero, so ANDing any set with NONE yields 0. It marks an empty set and cannot serve as a
		/// test mask.
		/// </summary>
		public const ulong NONE = 0uL;

		public const ulong ACTIVE = 1uL;

		public const ulong BIG_BOSS = 2uL;

		public const ulong LEADER_BOSS = 4uL;

		public const ulong BIG = 8uL;

		public const ulong WEAK_FIRE = 16uL;

		public const ulong RESIST_FIRE = 32uL;

		public const ulong LADY = 64uL;

		public const ulong DEVIL = 128uL;

		public const ulong DRAGON = 256uL;

		public const ulong ANGEL = 512uL;

		public const ulong EMPTY = 1024uL;

		public const ulong SLEEP = 2048uL;

		public const ulong AIMED_NONE = 4096uL;

		public const ulong AIMED_ANGRY = 8192uL;

		public const ulong AIMED_VARIOUS = 16384uL;

		public const ulong CHICKEN = 32768uL;

		public const ulong ANGRY_ESCAPE = 65536uL;

		/// <summary>
		/// PROTECT_1 to PROTECT_3 are separate bits (131072, 262144, 524288), not a counter, so any
		/// mix of them can be set at once.
		/// </summary>
		public const ulong PROTECT_1 = 131072uL;

		public const ulong PROTECT_2 = 262144uL;

		public const ulong PROTECT_3 = 524288uL;

		public const ulong NEAR_HUNTER = 1048576uL;

		public const ulong NEAR_TREE = 2097152uL;

		public const ulong NEAR_BUG = 4194304uL;

		public const ulong NEAR_OASIS = 8388608uL;

		public const ulong NEAR_KOUMOKUTEN = 16777216uL;

		public const ulong NEAR_TERRITORY = 33554432uL;

		public const ulong NEAR_MARMEID = 67108864uL;

		public const ulong BREAK_ROCK = 134217728uL;

		public const ulong BREAK_TREE = 268435456uL;

		public const ulong WALK_RANDOM = 536870912uL;

		public const ulong HELP_DRAGON = 1073741824uL;

		/// <summary>
		/// This is 2^31, beyond int range. VICTIM onward need more than 32 bits, so any variable
		/// holding these flags must be 64-bit.
		/// </summary>
		public const ulong HELP_ELEPHANT = 2147483648uL;

		public const ulong VICTIM = 4294967296uL;

		public const ulong TELEPATHY = 8589934592uL;

		public const ulong ANGEL_CONTROL = 17179869184uL;

		public const ulong NO_BRAVE = 34359738368uL;

		public const ulong GHOST = 68719476736uL;

		public const ulong WARP = 137438953472uL;

		public const ulong AIM_WEAK = 274877906944uL;

		public const ulong PRESENT = 549755813888uL;

		public const ulong TRANSFORMATION = 1099511627776uL;

		public const ulong SP_TRANSFORMATION = 2199023255552uL;

		public const ulong TRANSFORM_TREE = 4398046511104uL;

		public const ulong FOREST_SHOUT = 8796093022208uL;

		public const ulong FALL_ROCK = 17592186044416uL;

		public const ulong JOIN_SLAVE = 35184372088832uL;

		/// <summary>
		/// This is bit 46, the highest used, which leaves bits 47 to 63 free.
		/// </summary>
		public const ulong JOIN_ANGEL = 70368744177664uL;
	}
}
