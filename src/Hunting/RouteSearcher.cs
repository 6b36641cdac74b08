/*
 * Computes movement and attack targets on a square grid for hunters and enemies, using
 * square-ID-indexed maps built from the FieldManager's units. Hunter methods scan straight lines
 * from the hunter's square, either to the first enemy that can be hit or to the furthest square a
 * slide can reach. Enemy movement runs in a fixed order: build a per-square cost map (optionally
 * with the hunters' zones of control), fill movRetCost and routeMap through a recursive search
 * from the enemy's square, pick a destination by move reason, then step along the first straight
 * leg of the stored route. movRetCost and routeMap are shared by reference across every recursive
 * call, so the destination pick must come after the search.
 */
using System.Collections.Generic;

namespace Hunting
{
    public class RouteSearcher
    {
        /// <summary>
        /// Selects the destination rule in _GetEnemyDstPos. None has no case there, so the
        /// destination stays the enemy's own square, no route is found, and SearchMovPos_Enemy
        /// returns the current position.
        /// </summary>
        public enum eEnMoveReason
        {
            None = -1,
            Escape = 0,
            Aim = 1,
            Random = 2,
            Prey = 3,
        }

        /// <summary>
        /// One step of an enemy route: the square ID entered and the direction of travel used to
        /// enter it. A route is the list of steps from the square next to the enemy up to the
        /// destination.
        /// </summary>
        public struct stRoute
        {
            public int squareID;
            public Common.Define.eDir dir;
        }

        #region Constants

        /// <summary>
        /// Initial movRetCost of every square, meaning not reached yet. It also caps the search: a
        /// path whose cost would exceed 999 is pruned, so recorded costs never go above it.
        /// </summary>
        const int NOT_SEARCH = 999;
        /// <summary>
        /// Marks a square that neither search nor movement may enter, in both costMap and
        /// movRetCost. Being above NOT_SEARCH, such squares are never chosen by the minimum-cost
        /// pickers.
        /// </summary>
        const int NOT_PASS = 9999;
        const int NORMAL_COST = 1;
        /// <summary>
        /// Cost of sulfur earth for enemies without the sulfur habit. The Random reason also uses
        /// it as the line between cheap and expensive neighbours.
        /// </summary>
        const int SULFUR_COST = 50;
        /// <summary>
        /// Cost of a visible trap that can be stood on but not passed over, so routes through it
        /// are allowed but discouraged.
        /// </summary>
        const int NOT_OVER_COST = 10;
        /// <summary>
        /// Added when a route changes direction, so straight routes win over zigzags of the same
        /// length. Example: up one square then left one costs 1 + 5 + 1 = 7, while two squares up
        /// cost 2.
        /// </summary>
        const int CURVE_COST = 5;

        // Habit flags checked through ZenbeZoManager.IsHavingHabit
        const ulong HABIT_AIM_HUNTER = 4611686018427392000ul;
        const ulong HABIT_AIM_TREE = 4611686018427396096ul;
        const ulong HABIT_AIM_FOREST_BUG = 4611686018427404288ul;
        const ulong HABIT_AIM_OASIS = 4611686018427420672ul;
        const ulong HABIT_AIM_KOUMOKUTEN = 4611686018427453440ul;
        const ulong HABIT_AIM_SUMMON_TERRITORY = 4611686018427518976ul;
        const ulong HABIT_AIM_MARMEID = 4611686018427650048ul;
        const ulong HABIT_AIM_WATER_POOL = 4611686018427912192ul;
        const ulong HABIT_AIM_BUTTERFLY = 4611686018428436480ul;
        const ulong HABIT_SULFUR = 4611686018429485056ul;
        const ulong HABIT_AIM_ROCK = 4611686018431582208ul;
        const ulong HABIT_AIM_TREE_ONLY = 4611686018435776512ul;
        const ulong HABIT_PREY_WEAKEST = 4611686018444165120ul;
        const ulong HABIT_PREY_MOONLIGHT = 4611686018460942336ul;

        #endregion

        #region Maps

        /// <summary>
        /// Returns an array with one entry per square ID holding the unit on that square, or null
        /// when it is empty.
        /// </summary>
        public static Unit.UnitBase[] GetUnitMap(FieldManager mngr)
        {
            Unit.UnitBase[] unitMap = new Unit.UnitBase[FieldManager.GetSquareNum()];
            for (int i = 0; i < FieldManager.GetSquareNum(); i++)
            {
                unitMap[i] = mngr.GetUnitFromSquareID(i);
            }
            return unitMap;
        }

        // With isZOC, the squares around each hunter count as occupied by that hunter.
        public static Unit.UnitBase[] GetEnemyMap(FieldManager mngr, bool isZOC)
        {
            Unit.UnitBase[] unitMap = GetUnitMap(mngr);
            if (!isZOC)
            {
                return unitMap;
            }

            List<Unit.UnitBase> units = mngr.unitSetList;
            // Only units of type Hunter project a zone. The first hunter in unitSetList to claim a
            // square keeps it, since a square already holding a hunter is neither null nor a trap.
            for (int i = 0; i < units.Count; i++)
            {
                Unit.UnitBase unit = units[i];
                if (unit.unitType != Unit.eUnitType.Hunter)
                {
                    continue;
                }

                foreach (FieldManager.stSquarePos pos in _GetAroundSquares(unit.squarePos))
                {
                    int id = FieldManager.GetSquareID(pos);
                    if (id < 0)
                    {
                        continue;
                    }
                    // Empty squares and trap squares become the hunter's, so a trap next to a
                    // hunter is hidden behind it. Squares holding enemies or hunters keep their
                    // own unit.
                    if (unitMap[id] == null || unitMap[id].unitType == Unit.eUnitType.Trap)
                    {
                        unitMap[id] = unit;
                    }
                }
            }
            return unitMap;
        }

        /// <summary>
        /// Marks every square on the hunter's routeList with that hunter. All other entries stay
        /// null.
        /// </summary>
        public static Unit.UnitBase[] GetActMap(FieldManager mngr, Unit.HunterUnit ht)
        {
            Unit.UnitBase[] actMap = new Unit.UnitBase[FieldManager.GetSquareNum()];
            for (int i = 0; i < ht.routeList.Count; i++)
            {
                FieldManager.stSquarePos pos = ht.routeList[i];
                int id = FieldManager.GetSquareID(pos.x, pos.y);
                // A square the route visits twice is written only once.
                if (actMap[id] == null)
                {
                    actMap[id] = ht;
                }
            }
            return actMap;
        }

        /// <summary>
        /// Flags empty squares orthogonally next to any hunter. Squares holding a trap or another
        /// unit stay false, because the check uses the plain unit map.
        /// </summary>
        public static bool[] GetFallAroundMap(FieldManager mngr)
        {
            bool[] fallMap = new bool[FieldManager.GetSquareNum()];
            Unit.UnitBase[] unitMap = GetUnitMap(mngr);
            List<Unit.UnitBase> units = mngr.unitSetList;
            for (int i = 0; i < units.Count; i++)
            {
                Unit.UnitBase unit = units[i];
                if (unit.unitType != Unit.eUnitType.Hunter)
                {
                    continue;
                }

                foreach (FieldManager.stSquarePos pos in _GetAroundSquares(unit.squarePos))
                {
                    int id = FieldManager.GetSquareID(pos);
                    if (id >= 0 && unitMap[id] == null)
                    {
                        fallMap[id] = true;
                    }
                }
            }
            return fallMap;
        }

        /// <summary>
        /// Flags every square that holds no unit at all, traps included.
        /// </summary>
        public static bool[] GetFallRandomMap(FieldManager mngr)
        {
            bool[] fallMap = new bool[FieldManager.GetSquareNum()];
            Unit.UnitBase[] unitMap = GetUnitMap(mngr);
            for (int i = 0; i < unitMap.Length; i++)
            {
                if (unitMap[i] == null)
                {
                    fallMap[i] = true;
                }
            }
            return fallMap;
        }

        #endregion

        #region Hunter

        /// <summary>
        /// Returns the square of the first enemy hit along dir and sets it as the hunter's attack
        /// target, or returns (-1, -1) with the target cleared. A dir of None, or any value other
        /// than the four directions, yields (-1, -1).
        /// </summary>
        public static FieldManager.stSquarePos SearchAtkTarget_Hunter(FieldManager mngr, Unit.HunterUnit ht, Common.Define.eDir dir, bool isGuess)
        {
            Lib.Debugger.Assert(ht != null);

            FieldManager.stSquarePos targetPos;
            targetPos.x = -1;
            targetPos.y = -1;
            if (dir == Common.Define.eDir.None)
            {
                return targetPos;
            }

            // Panic sends the shot the opposite way, except in a guess, which keeps the requested
            // direction.
            if (!isGuess && ht.IsAbnormal(Unit.eAbnormal.Panic))
            {
                dir = _ReverseDir(dir);
            }

            Unit.UnitBase[] unitMap = GetUnitMap(mngr);
            // The target is cleared before the scan, so any path that finds no enemy leaves the
            // hunter without one.
            ht.SetAtkTarget(null, -1);

            List<int> line = new List<int>();
            // The list holds square IDs ordered from the square next to the hunter out to the
            // field's edge. Example: a hunter at (2,5) shooting Up gives the IDs of (2,4), (2,3) …
            // (2,0).
            switch (dir)
            {
                case Common.Define.eDir.Up:
                    for (int y = ht.squareY - 1; y >= 0; y--)
                    {
                        line.Add(FieldManager.GetSquareID(ht.squareX, y));
                    }
                    break;
                case Common.Define.eDir.Down:
                    for (int y = ht.squareY + 1; y < FieldManager.GetSquareNumY(); y++)
                    {
                        line.Add(FieldManager.GetSquareID(ht.squareX, y));
                    }
                    break;
                case Common.Define.eDir.Left:
                    for (int x = ht.squareX - 1; x >= 0; x--)
                    {
                        line.Add(FieldManager.GetSquareID(x, ht.squareY));
                    }
                    break;
                case Common.Define.eDir.Right:
                    for (int x = ht.squareX + 1; x < FieldManager.GetSquareNumX(); x++)
                    {
                        line.Add(FieldManager.GetSquareID(x, ht.squareY));
                    }
                    break;
            }

            bool isSkyAttack = ht.IsHavingSkill(ZenbeZo.eSkill.SkyAttack);
            // Empty squares and units that are not Hunter, Trap or Enemy are passed over. With
            // SkyAttack, hunters and every trap are passed over as well.
            for (int i = 0; i < line.Count; i++)
            {
                int id = line[i];
                if (id < 0)
                {
                    continue;
                }

                Unit.UnitBase unit = unitMap[id];
                if (unit == null)
                {
                    continue;
                }

                // Another hunter blocks the shot unless it flies over.
                if (unit.unitType == Unit.eUnitType.Hunter && !isSkyAttack)
                {
                    ht.SetAtkTarget(null, -1);
                    break;
                }

                // A penetrable trap lets the shot continue to the squares behind it.
                if (unit.unitType == Unit.eUnitType.Trap)
                {
                    Unit.TrapUnit trap = (Unit.TrapUnit)unit;
                    if (!trap.isPenetrate && !isSkyAttack)
                    {
                        ht.SetAtkTarget(null, -1);
                        break;
                    }
                }
                else if (unit.unitType == Unit.eUnitType.Enemy)
                {
                    // The enemy's square ID is turned back into x and y for the return value.
                    ht.SetAtkTarget((Unit.EnemyUnit)unit, -1);
                    targetPos.x = FieldManager.GetSquareX(id);
                    targetPos.y = FieldManager.GetSquareY(id);
                    break;
                }
            }
            return targetPos;
        }

        /// <summary>
        /// Whether a unit's square can be entered. An empty square can; hunters, enemies and unit
        /// types not listed here cannot; traps follow their trap data's isRide.
        /// </summary>
        public static bool IsRidable(Unit.UnitBase unit)
        {
            if (unit == null)
            {
                return true;
            }
            if (unit.unitType == Unit.eUnitType.Hunter || unit.unitType == Unit.eUnitType.Enemy)
            {
                return false;
            }
            if (unit.unitType == Unit.eUnitType.Trap)
            {
                return ZenbeZo.ZenbeZoManager.GetTrapData(unit.zenbeZo).isRide;
            }
            return false;
        }

        /// <summary>
        /// Whether a unit's square can be moved through without stopping. A trap needs both isOver
        /// and isRide, so a trap with isOver but not isRide still blocks.
        /// </summary>
        public static bool IsOverable(Unit.UnitBase unit)
        {
            if (unit == null)
            {
                return true;
            }
            if (unit.unitType == Unit.eUnitType.Hunter || unit.unitType == Unit.eUnitType.Enemy)
            {
                return false;
            }
            if (unit.unitType == Unit.eUnitType.Trap)
            {
                ZenbeZo.stTrapData trapData = ZenbeZo.ZenbeZoManager.GetTrapData(unit.zenbeZo);
                return trapData.isOver && trapData.isRide;
            }
            return false;
        }

        /// <summary>
        /// Returns the square where a hunter sliding in dir stops. The slide runs to the nearest
        /// blocker on the field, then is cut to mov squares. With None the hunter's own square is
        /// returned.
        /// </summary>
        public static FieldManager.stSquarePos SearchMovPos_Hunter(FieldManager mngr, Unit.HunterUnit ht, Common.Define.eDir dir)
        {
            Lib.Debugger.Assert(ht != null);

            FieldManager.stSquarePos movPos;
            movPos.x = ht.squareX;
            movPos.y = ht.squareY;
            if (dir == Common.Define.eDir.None)
            {
                return movPos;
            }

            // Unlike SearchAtkTarget_Hunter, there is no guess mode here, so panic always reverses
            // the move.
            if (ht.IsAbnormal(Unit.eAbnormal.Panic))
            {
                dir = _ReverseDir(dir);
            }

            // Slow-step cooking, storm weather and the spider net each limit the slide to one
            // square. They are checked in this order, but all three give the same result.
            int mov = ht.param.mov;
            if (DataCenter.GetInstance().cookPower == ZenbeZo.eCook.Chaos_SlowStep)
            {
                mov = 1;
            }
            else if (DataCenter.GetInstance().GetWeather() == eWeather.Storm)
            {
                mov = 1;
            }
            else if (ht.IsAbnormal(Unit.eAbnormal.SpiderNet))
            {
                mov = 1;
            }

            List<Unit.UnitBase> units = mngr.unitSetList;
            switch (dir)
            {
                case Common.Define.eDir.Up:
                    {
                        // limit is the last square the hunter cannot reach, starting just past the
                        // top edge. Each blocker can only raise it, so the nearest blocker wins. A
                        // non-ridable unit sets limit to its own row, and the hunter stops one
                        // square below it.
                        int limit = -1;
                        for (int i = 0; i < units.Count; i++)
                        {
                            Unit.UnitBase unit = units[i];
                            if (ht.squareX == unit.squareX && ht.squareY > unit.squareY)
                            {
                                if (!IsRidable(unit))
                                {
                                    if (limit < unit.squareY)
                                    {
                                        limit = unit.squareY;
                                    }
                                }
                                else if (!IsOverable(unit) && limit < unit.squareY - 1)
                                {
                                    // A ridable trap that cannot be passed over sets limit one row
                                    // above itself, so the hunter stops on top of the trap.
                                    limit = unit.squareY - 1;
                                }
                            }
                            // An enemy in a column beside the path, ahead of the hunter, sets
                            // limit one row past it, so the hunter stops level with that enemy.
                            if (ht.squareX == unit.squareX - 1 || ht.squareX == unit.squareX + 1)
                            {
                                if (ht.squareY > unit.squareY && unit.unitType == Unit.eUnitType.Enemy && limit < unit.squareY - 1)
                                {
                                    limit = unit.squareY - 1;
                                }
                            }
                        }
                        // Example: hunter at (4,7) with mov 5, a rock that cannot be ridden at
                        // (4,1) and an enemy at (5,3). limit becomes 1 from the rock and then 2
                        // from the enemy, so y = 3. The distance of 4 is within mov, so the hunter
                        // ends at (4,3).
                        movPos.y = limit + 1;
                        if (ht.squareY - movPos.y > mov)
                        {
                            movPos.y = ht.squareY - mov;
                        }
                    }
                    break;
                case Common.Define.eDir.Down:
                    {
                        // Mirror of Up: limit starts just past the bottom edge, each blocker can
                        // only lower it, and the result is limit - 1 capped at mov squares.
                        int limit = FieldManager.GetSquareNumY();
                        for (int i = 0; i < units.Count; i++)
                        {
                            Unit.UnitBase unit = units[i];
                            if (ht.squareX == unit.squareX && ht.squareY < unit.squareY)
                            {
                                if (!IsRidable(unit))
                                {
                                    if (limit > unit.squareY)
                                    {
                                        limit = unit.squareY;
                                    }
                                }
                                else if (!IsOverable(unit) && limit > unit.squareY + 1)
                                {
                                    limit = unit.squareY + 1;
                                }
                            }
                            if (ht.squareX == unit.squareX - 1 || ht.squareX == unit.squareX + 1)
                            {
                                if (ht.squareY < unit.squareY && unit.unitType == Unit.eUnitType.Enemy && limit > unit.squareY + 1)
                                {
                                    limit = unit.squareY + 1;
                                }
                            }
                        }
                        movPos.y = limit - 1;
                        if (movPos.y - ht.squareY > mov)
                        {
                            movPos.y = ht.squareY + mov;
                        }
                    }
                    break;
                case Common.Define.eDir.Left:
                    {
                        // Same rules as Up, applied to the row instead of the column.
                        int limit = -1;
                        for (int i = 0; i < units.Count; i++)
                        {
                            Unit.UnitBase unit = units[i];
                            if (ht.squareY == unit.squareY && ht.squareX > unit.squareX)
                            {
                                if (!IsRidable(unit))
                                {
                                    if (limit < unit.squareX)
                                    {
                                        limit = unit.squareX;
                                    }
                                }
                                else if (!IsOverable(unit) && limit < unit.squareX - 1)
                                {
                                    limit = unit.squareX - 1;
                                }
                            }
                            if (ht.squareY == unit.squareY - 1 || ht.squareY == unit.squareY + 1)
                            {
                                if (ht.squareX > unit.squareX && unit.unitType == Unit.eUnitType.Enemy && limit < unit.squareX - 1)
                                {
                                    limit = unit.squareX - 1;
                                }
                            }
                        }
                        movPos.x = limit + 1;
                        if (ht.squareX - movPos.x > mov)
                        {
                            movPos.x = ht.squareX - mov;
                        }
                    }
                    break;
                case Common.Define.eDir.Right:
                    {
                        // Same rules as Down, applied to the row instead of the column.
                        int limit = FieldManager.GetSquareNumX();
                        for (int i = 0; i < units.Count; i++)
                        {
                            Unit.UnitBase unit = units[i];
                            if (ht.squareY == unit.squareY && ht.squareX < unit.squareX)
                            {
                                if (!IsRidable(unit))
                                {
                                    if (limit > unit.squareX)
                                    {
                                        limit = unit.squareX;
                                    }
                                }
                                else if (!IsOverable(unit) && limit > unit.squareX + 1)
                                {
                                    limit = unit.squareX + 1;
                                }
                            }
                            if (ht.squareY == unit.squareY - 1 || ht.squareY == unit.squareY + 1)
                            {
                                if (ht.squareX < unit.squareX && unit.unitType == Unit.eUnitType.Enemy && limit > unit.squareX + 1)
                                {
                                    limit = unit.squareX + 1;
                                }
                            }
                        }
                        movPos.x = limit - 1;
                        if (movPos.x - ht.squareX > mov)
                        {
                            movPos.x = ht.squareX + mov;
                        }
                    }
                    break;
            }
            return movPos;
        }

        #endregion

        #region Enemy

        /// <summary>
        /// Returns the first neighbour, in up, down, left, right order, whose zenbeZo matches the
        /// trap, or null.
        /// </summary>
        public static Unit.TrapUnit SearchBreakTrap(FieldManager mngr, Unit.EnemyUnit enemy, ZenbeZo.eTrap targetTrap)
        {
            Unit.UnitBase[] unitMap = GetEnemyMap(mngr, false);
            foreach (FieldManager.stSquarePos pos in _GetAroundSquares(enemy.squarePos))
            {
                int id = FieldManager.GetSquareID(pos);
                if (id < 0)
                {
                    continue;
                }

                Unit.UnitBase unit = unitMap[id];
                // The match is by zenbeZo only, and the trap ID is looked up again for each
                // neighbour. Neighbours whose ID is negative are skipped.
                if (unit != null && unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(targetTrap))
                {
                    return (Unit.TrapUnit)unit;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the square the enemy moves to this turn. It searches costs over the whole field,
        /// picks a destination for the reason, and then moves only along the first straight leg of
        /// the route to it. When the destination has no route, the enemy's own square is returned.
        /// </summary>
        public static FieldManager.stSquarePos SearchMovPos_Enemy(FieldManager mngr, Unit.EnemyUnit enemy, eEnMoveReason reason)
        {
            Lib.Debugger.Assert(enemy != null);

            // Storm and the spider net each limit the move to one square. Cooking does not affect
            // enemies here.
            int mov = enemy.param.mov;
            if (DataCenter.GetInstance().GetWeather() == eWeather.Storm)
            {
                mov = 1;
            }
            else if (enemy.IsAbnormal(Unit.eAbnormal.SpiderNet))
            {
                mov = 1;
            }

            int squareNum = FieldManager.GetSquareNum();
            // movRetCost holds the cheapest route cost found to each square, and routeMap holds
            // the step list of that route. Both are filled by _SearchNextPos.
            int[] movRetCost = new int[squareNum];
            List<stRoute>[] routeMap = new List<stRoute>[squareNum];
            for (int i = 0; i < squareNum; i++)
            {
                movRetCost[i] = NOT_SEARCH;
                routeMap[i] = null;
            }

            // Creatures that go for hunters ignore the hunters' zone of control.
            Unit.UnitBase[] unitMap;
            if (reason == eEnMoveReason.Prey)
            {
                unitMap = GetEnemyMap(mngr, false);
            }
            else if (reason == eEnMoveReason.Aim && ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, HABIT_AIM_HUNTER))
            {
                unitMap = GetEnemyMap(mngr, false);
            }
            else
            {
                // With zones of control, every empty or trap square next to a hunter holds that
                // hunter, so the cost map below makes it impassable.
                unitMap = GetEnemyMap(mngr, true);
            }

            // costMap is the cost of entering each square. movRetCost is also set to NOT_PASS on
            // blocked squares, so destination pickers treat them as out of reach.
            int[] costMap = new int[squareNum];
            for (int i = 0; i < squareNum; i++)
            {
                Unit.UnitBase unit = unitMap[i];
                if (unit == null)
                {
                    costMap[i] = NORMAL_COST;
                    continue;
                }

                switch (unit.unitType)
                {
                    case Unit.eUnitType.Hunter:
                    case Unit.eUnitType.Enemy:
                        // This includes the enemy's own square, which keeps the search from
                        // passing back through it.
                        costMap[i] = NOT_PASS;
                        movRetCost[i] = NOT_PASS;
                        break;
                    case Unit.eUnitType.Trap:
                        ZenbeZo.stTrapData trapData = ZenbeZo.ZenbeZoManager.GetTrapData(unit.zenbeZo);
                        // The sulfur check comes first, so sulfur earth costs 50 for enemies
                        // without the habit, whatever its visibility or ride flags.
                        if (trapData.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(ZenbeZo.eTrap.SulfurEarth)
                            && !ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, HABIT_SULFUR))
                        {
                            costMap[i] = SULFUR_COST;
                        }
                        else if (!trapData.isVisible)
                        {
                            // An invisible trap costs the same as an empty square even if it
                            // cannot be ridden. The stepping loop below still stops the enemy in
                            // front of such a trap.
                            costMap[i] = NORMAL_COST;
                        }
                        else if (trapData.isRide)
                        {
                            // Traps that can be ridden cost 1 if they can also be passed over, or
                            // 10 if the enemy has to stop on them.
                            costMap[i] = trapData.isOver ? NORMAL_COST : NOT_OVER_COST;
                        }
                        else
                        {
                            // Visible traps that cannot be ridden block the route.
                            costMap[i] = NOT_PASS;
                            movRetCost[i] = NOT_PASS;
                        }
                        break;
                    default:
                        costMap[i] = NOT_PASS;
                        movRetCost[i] = NOT_PASS;
                        break;
                }
            }

            // The start square costs 0. An Escape or Aim destination equal to the enemy's own
            // square therefore wins the minimum, finds no route in routeMap, and leaves the enemy
            // in place.
            movRetCost[FieldManager.GetSquareID(enemy.squareX, enemy.squareY)] = 0;

            // Each of the four first steps starts at cost 0 with its own empty list, so the first
            // step never pays CURVE_COST.
            _SearchNextPos(mngr, 0, Common.Define.eDir.Up, FieldManager.GetUpSquare(enemy.squarePos), costMap, new List<stRoute>(), ref routeMap, ref movRetCost);
            _SearchNextPos(mngr, 0, Common.Define.eDir.Down, FieldManager.GetDownSquare(enemy.squarePos), costMap, new List<stRoute>(), ref routeMap, ref movRetCost);
            _SearchNextPos(mngr, 0, Common.Define.eDir.Left, FieldManager.GetLeftSquare(enemy.squarePos), costMap, new List<stRoute>(), ref routeMap, ref movRetCost);
            _SearchNextPos(mngr, 0, Common.Define.eDir.Right, FieldManager.GetRightSquare(enemy.squarePos), costMap, new List<stRoute>(), ref routeMap, ref movRetCost);

            // This reads the movRetCost values written by the four searches above, so it must run
            // after them.
            FieldManager.stSquarePos dstPos = _GetEnemyDstPos(mngr, enemy, reason, movRetCost);
            List<stRoute> route = routeMap[FieldManager.GetSquareID(dstPos)];
            // Null means the destination was never reached, which includes the enemy's own square.
            if (route == null || route.Count <= 0)
            {
                return enemy.squarePos;
            }

            // Go straight along the first leg of the route, as far as mov allows.
            Common.Define.eDir firstDir = route[0].dir;
            // moveNum counts the squares entered. Example: with mov 3, a route Up, Up, Left, Up
            // gives 2 (it stops at the turn), and five steps Up gives 3.
            int moveNum = 0;
            for (int i = 0; i < route.Count; i++)
            {
                Unit.UnitBase unit = unitMap[route[i].squareID];
                bool isTrap = unit != null && unit.unitType == Unit.eUnitType.Trap;
                // A trap that cannot be ridden stops the enemy in front of it, before the square
                // is counted. Such traps only appear on a route when invisible or when they are
                // sulfur earth.
                if (isTrap && !ZenbeZo.ZenbeZoManager.GetTrapData(unit.zenbeZo).isRide)
                {
                    break;
                }
                if (firstDir != route[i].dir)
                {
                    break;
                }

                moveNum++;
                // The mov check comes after the count, so the enemy always enters at least the
                // first square that passes the trap check.
                if (moveNum >= mov)
                {
                    break;
                }

                // A trap that can be ridden but not passed over is counted and entered, and the
                // enemy stops on it.
                if (isTrap && !ZenbeZo.ZenbeZoManager.GetTrapData(unit.zenbeZo).isOver)
                {
                    break;
                }
            }

            // The enemy moves moveNum squares from its position in the first direction of the
            // route.
            FieldManager.stSquarePos movPos = enemy.squarePos;
            switch (firstDir)
            {
                case Common.Define.eDir.Up:
                    movPos.y -= moveNum;
                    break;
                case Common.Define.eDir.Down:
                    movPos.y += moveNum;
                    break;
                case Common.Define.eDir.Left:
                    movPos.x -= moveNum;
                    break;
                case Common.Define.eDir.Right:
                    movPos.x += moveNum;
                    break;
            }
            return movPos;
        }

        /// <summary>
        /// Returns a random square that is empty and outside every hunter's zone of control, drawn
        /// through the Lib.Calc lottery.
        /// </summary>
        public static FieldManager.stSquarePos SearchWarpPos_Enemy(FieldManager mngr, Unit.EnemyUnit enemy)
        {
            Lib.Debugger.Assert(enemy != null);

            Unit.UnitBase[] unitMap = GetEnemyMap(mngr, true);
            // The lottery starts with every square ID. Each square that holds a unit in the
            // zone-of-control map is removed before the draw, and EndLottery follows the draw.
            Lib.Calc.GetInstance().StartLottery(FieldManager.GetSquareNum());
            for (int i = 0; i < unitMap.Length; i++)
            {
                if (unitMap[i] != null)
                {
                    Lib.Calc.GetInstance().RemoveLottery(i);
                }
            }
            int id = Lib.Calc.GetInstance().GetLottery();
            Lib.Calc.GetInstance().EndLottery();

            FieldManager.stSquarePos warpPos;
            warpPos.x = FieldManager.GetSquareX(id);
            warpPos.y = FieldManager.GetSquareY(id);
            return warpPos;
        }

        #endregion

        #region Private Functions

        // Order: up, down, left, right.
        static FieldManager.stSquarePos[] _GetAroundSquares(FieldManager.stSquarePos pos)
        {
            // Positions off the field are included. Callers skip them by their negative square ID.
            return new FieldManager.stSquarePos[]
            {
                FieldManager.GetUpSquare(pos),
                FieldManager.GetDownSquare(pos),
                FieldManager.GetLeftSquare(pos),
                FieldManager.GetRightSquare(pos),
            };
        }

        /// <summary>
        /// None and any other value are returned unchanged.
        /// </summary>
        static Common.Define.eDir _ReverseDir(Common.Define.eDir dir)
        {
            switch (dir)
            {
                case Common.Define.eDir.Up:
                    return Common.Define.eDir.Down;
                case Common.Define.eDir.Down:
                    return Common.Define.eDir.Up;
                case Common.Define.eDir.Left:
                    return Common.Define.eDir.Right;
                case Common.Define.eDir.Right:
                    return Common.Define.eDir.Left;
            }
            return dir;
        }

        // Walks every direction but the way back; turning adds CURVE_COST.
        static bool _SearchNextPos(FieldManager mngr
                                  , int nowCost
                                  , Common.Define.eDir nextDir
                                  , FieldManager.stSquarePos nextPos
                                  , int[] costMap
                                  , List<stRoute> tmpList
                                  , ref List<stRoute>[] routeMap
                                  , ref int[] movRetCost)
        {
            // Out-of-field positions end the branch without touching any state.
            if (nextPos.x < 0 || nextPos.x >= FieldManager.GetSquareNumX())
            {
                return false;
            }
            if (nextPos.y < 0 || nextPos.y >= FieldManager.GetSquareNumY())
            {
                return false;
            }

            int id = FieldManager.GetSquareID(nextPos.x, nextPos.y);
            if (costMap[id] == NOT_PASS)
            {
                return false;
            }

            // The cost includes the turn charge the caller added to nowCost. Example: from a
            // square reached Up at cost 1, turning Left onto an empty square gives 1 + 5 + 1 = 7.
            int cost = nowCost + costMap[id];
            stRoute route;
            route.squareID = id;
            route.dir = nextDir;
            // tmpList belongs to this call: the top-level caller and each recursion pass a fresh
            // copy. Storing it in routeMap therefore records the full path to this square.
            tmpList.Add(route);

            // Only a strictly dearer path is pruned. A path of equal cost replaces the stored
            // route and is expanded again. Squares still at NOT_SEARCH accept only costs up to
            // 999.
            if (cost > movRetCost[id])
            {
                return true;
            }

            movRetCost[id] = cost;
            routeMap[id] = tmpList;

            // The search continues in the three directions other than straight back. Going
            // straight adds nothing extra, while each turn adds CURVE_COST on top of the next
            // square's cost.
            if (nextDir != Common.Define.eDir.Down)
            {
                int upCost = cost + (nextDir == Common.Define.eDir.Up ? 0 : CURVE_COST);
                _SearchNextPos(mngr, upCost, Common.Define.eDir.Up, FieldManager.GetUpSquare(nextPos), costMap, new List<stRoute>(tmpList), ref routeMap, ref movRetCost);
            }
            if (nextDir != Common.Define.eDir.Up)
            {
                int downCost = cost + (nextDir == Common.Define.eDir.Down ? 0 : CURVE_COST);
                _SearchNextPos(mngr, downCost, Common.Define.eDir.Down, FieldManager.GetDownSquare(nextPos), costMap, new List<stRoute>(tmpList), ref routeMap, ref movRetCost);
            }
            if (nextDir != Common.Define.eDir.Right)
            {
                int leftCost = cost + (nextDir == Common.Define.eDir.Left ? 0 : CURVE_COST);
                _SearchNextPos(mngr, leftCost, Common.Define.eDir.Left, FieldManager.GetLeftSquare(nextPos), costMap, new List<stRoute>(tmpList), ref routeMap, ref movRetCost);
            }
            if (nextDir != Common.Define.eDir.Left)
            {
                int rightCost = cost + (nextDir == Common.Define.eDir.Right ? 0 : CURVE_COST);
                _SearchNextPos(mngr, rightCost, Common.Define.eDir.Right, FieldManager.GetRightSquare(nextPos), costMap, new List<stRoute>(tmpList), ref routeMap, ref movRetCost);
            }
            return true;
        }

        static FieldManager.stSquarePos _GetEnemyDstPos(FieldManager mngr, Unit.EnemyUnit enemy, eEnMoveReason reason, int[] movRetCost)
        {
            // The default destination is the enemy's own square. It is kept when no candidate is
            // cheaper than NOT_SEARCH.
            FieldManager.stSquarePos dstPos = enemy.squarePos;
            switch (reason)
            {
                case eEnMoveReason.Escape:
                    {
                        // Nearest square on the field's edge.
                        int minCost = NOT_SEARCH;
                        // The top and bottom rows are scanned together by x, then the left and
                        // right columns by y. Ties keep the first square found, since
                        // _UpdateMinCost only replaces on a strictly lower cost.
                        int lastX = FieldManager.GetSquareNumX() - 1;
                        int lastY = FieldManager.GetSquareNumY() - 1;
                        for (int x = 0; x < FieldManager.GetSquareNumX(); x++)
                        {
                            _UpdateMinCost(x, 0, movRetCost, ref minCost, ref dstPos);
                            _UpdateMinCost(x, lastY, movRetCost, ref minCost, ref dstPos);
                        }
                        for (int y = 0; y < FieldManager.GetSquareNumY(); y++)
                        {
                            _UpdateMinCost(0, y, movRetCost, ref minCost, ref dstPos);
                            _UpdateMinCost(lastX, y, movRetCost, ref minCost, ref dstPos);
                        }
                    }
                    break;
                case eEnMoveReason.Aim:
                    {
                        // Targets come from the plain unit map, so traps next to hunters are still
                        // seen. Candidate squares are then ranked by the movRetCost from the
                        // search.
                        List<FieldManager.stSquarePos> dstList = new List<FieldManager.stSquarePos>();
                        Unit.UnitBase[] unitMap = GetEnemyMap(mngr, false);
                        for (int i = 0; i < unitMap.Length; i++)
                        {
                            Unit.UnitBase unit = unitMap[i];
                            bool isRideOn;
                            if (!_IsAimTarget(mngr, enemy, unit, out isRideOn))
                            {
                                continue;
                            }

                            // For the stand-on habits the target square itself becomes a
                            // candidate, if its unit can be ridden. Other targets add the free
                            // squares around them.
                            if (isRideOn)
                            {
                                int id = FieldManager.GetSquareID(unit.squarePos);
                                if (id >= 0 && unitMap[id] != null && unitMap[id].isRide)
                                {
                                    dstList.Add(unit.squarePos);
                                }
                            }
                            else
                            {
                                // The enemy's own square is added when it sits next to a target,
                                // and its cost of 0 makes it the pick, so the enemy stays.
                                _AddApproachSquares(unitMap, enemy, unit.squarePos, dstList);
                            }
                        }
                        // Squares never reached keep NOT_SEARCH or NOT_PASS and cannot win. With
                        // no reachable candidate, the destination stays the enemy's own square.
                        _SelectMinCostPos(dstList, movRetCost, ref dstPos);
                    }
                    break;
                case eEnMoveReason.Random:
                    {
                        // A random neighbouring square is chosen, preferring cheap ones.
                        // Neighbours cost 1 or 10 when empty or rideable and 50 for sulfur, so
                        // only sulfur lands in hardList.
                        List<FieldManager.stSquarePos> easyList = new List<FieldManager.stSquarePos>();
                        List<FieldManager.stSquarePos> hardList = new List<FieldManager.stSquarePos>();
                        foreach (FieldManager.stSquarePos pos in _GetAroundSquares(enemy.squarePos))
                        {
                            int id = FieldManager.GetSquareID(pos);
                            // Squares off the field, unreached or blocked are left out.
                            if (id < 0 || movRetCost[id] >= NOT_SEARCH)
                            {
                                continue;
                            }

                            if (movRetCost[id] < SULFUR_COST)
                            {
                                easyList.Add(pos);
                            }
                            else
                            {
                                hardList.Add(pos);
                            }
                        }

                        // When neither list has a square, the destination stays the enemy's own
                        // square and the enemy does not move.
                        if (easyList.Count > 0)
                        {
                            dstPos = easyList[Lib.Calc.GetRand(easyList.Count)];
                        }
                        else if (hardList.Count > 0)
                        {
                            dstPos = hardList[Lib.Calc.GetRand(hardList.Count)];
                        }
                    }
                    break;
                case eEnMoveReason.Prey:
                    {
                        // Candidates are the approach squares around every hunter without Hide.
                        // The enemy's own square counts when it is next to such a hunter.
                        List<FieldManager.stSquarePos> dstList = new List<FieldManager.stSquarePos>();
                        Unit.UnitBase[] unitMap = GetEnemyMap(mngr, false);
                        for (int i = 0; i < unitMap.Length; i++)
                        {
                            Unit.UnitBase unit = unitMap[i];
                            if (unit == null || unit.unitType != Unit.eUnitType.Hunter)
                            {
                                continue;
                            }
                            if (((Unit.HunterUnit)unit).IsHavingSkill(ZenbeZo.eSkill.Hide))
                            {
                                continue;
                            }
                            _AddApproachSquares(unitMap, enemy, unit.squarePos, dstList);
                        }

                        if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, HABIT_PREY_WEAKEST))
                        {
                            // Lowest HP first, then nearest.
                            Unit.UnitBase[] zocMap = GetEnemyMap(mngr, true);
                            // Squares are chosen on HP alone, so an unreached candidate can win.
                            // In that case no route is stored and the enemy stays in place.
                            int minCost = NOT_SEARCH;
                            Unit.HunterUnit target = null;
                            for (int i = 0; i < dstList.Count; i++)
                            {
                                int id = FieldManager.GetSquareID(dstList[i].x, dstList[i].y);
                                // In the zone-of-control map a square next to a hunter names that
                                // hunter. The enemy's own square does not, because it holds the
                                // enemy, so the neighbours are searched instead.
                                Unit.HunterUnit hunter = zocMap[id] as Unit.HunterUnit ?? _GetAroundHunter(unitMap, dstList[i]);
                                // The first candidate is always taken. Afterwards a strictly lower
                                // HP wins, and equal HP falls back to the cheaper route.
                                if (target == null
                                    || hunter.param.hp < target.param.hp
                                    || (hunter.param.hp == target.param.hp && minCost > movRetCost[id]))
                                {
                                    minCost = movRetCost[id];
                                    target = hunter;
                                    dstPos.x = dstList[i].x;
                                    dstPos.y = dstList[i].y;
                                }
                            }
                        }
                        else if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemy.zenbeZo, HABIT_PREY_MOONLIGHT))
                        {
                            // Hunters under moonlight first, then nearest.
                            Unit.UnitBase[] zocMap = GetEnemyMap(mngr, true);
                            int minCost = NOT_SEARCH;
                            Unit.HunterUnit target = null;
                            for (int i = 0; i < dstList.Count; i++)
                            {
                                int id = FieldManager.GetSquareID(dstList[i].x, dstList[i].y);
                                Unit.HunterUnit hunter = zocMap[id] as Unit.HunterUnit ?? _GetAroundHunter(unitMap, dstList[i]);
                                // A hunter under MoonLight beats one that is not. Between hunters
                                // of the same state, the cheaper route wins.
                                bool isTargetMoonLight = target != null && target.IsAbnormal(Unit.eAbnormal.MoonLight);
                                bool isHunterMoonLight = hunter.IsAbnormal(Unit.eAbnormal.MoonLight);
                                if (target == null
                                    || (!isTargetMoonLight && isHunterMoonLight)
                                    || (isTargetMoonLight == isHunterMoonLight && minCost > movRetCost[id]))
                                {
                                    minCost = movRetCost[id];
                                    target = hunter;
                                    dstPos.x = dstList[i].x;
                                    dstPos.y = dstList[i].y;
                                }
                            }
                        }
                        else
                        {
                            // With neither habit, the cheapest approach square wins, whichever
                            // hunter it is next to.
                            _SelectMinCostPos(dstList, movRetCost, ref dstPos);
                        }
                    }
                    break;
            }
            return dstPos;
        }

        /// <summary>
        /// Updates only when strictly cheaper, so an earlier square keeps a tie.
        /// </summary>
        static void _UpdateMinCost(int x, int y, int[] movRetCost, ref int minCost, ref FieldManager.stSquarePos dstPos)
        {
            int id = FieldManager.GetSquareID(x, y);
            if (minCost > movRetCost[id])
            {
                minCost = movRetCost[id];
                dstPos.x = x;
                dstPos.y = y;
            }
        }

        /// <summary>
        /// Starts from NOT_SEARCH, so squares that are unreached or blocked are never selected, and
        /// dstPos keeps its value when all are.
        /// </summary>
        static void _SelectMinCostPos(List<FieldManager.stSquarePos> dstList, int[] movRetCost, ref FieldManager.stSquarePos dstPos)
        {
            int minCost = NOT_SEARCH;
            for (int i = 0; i < dstList.Count; i++)
            {
                _UpdateMinCost(dstList[i].x, dstList[i].y, movRetCost, ref minCost, ref dstPos);
            }
        }

        // Free or ridable squares next to pos, and the enemy's own square.
        static void _AddApproachSquares(Unit.UnitBase[] unitMap, Unit.EnemyUnit enemy, FieldManager.stSquarePos pos, List<FieldManager.stSquarePos> dstList)
        {
            foreach (FieldManager.stSquarePos aroundPos in _GetAroundSquares(pos))
            {
                int id = FieldManager.GetSquareID(aroundPos);
                if (id < 0)
                {
                    continue;
                }

                Unit.UnitBase unit = unitMap[id];
                // A square next to two targets is added twice, which does not change the
                // minimum-cost pick.
                if (unit == null || unit.isRide || unit.squareID == enemy.squareID)
                {
                    dstList.Add(aroundPos);
                }
            }
        }

        // First hunter next to pos, in up, down, left, right order. Every approach square has one.
        static Unit.HunterUnit _GetAroundHunter(Unit.UnitBase[] unitMap, FieldManager.stSquarePos pos)
        {
            // Positions off the field are skipped by their negative ID.
            foreach (FieldManager.stSquarePos aroundPos in _GetAroundSquares(pos))
            {
                int id = FieldManager.GetSquareID(aroundPos);
                if (id >= 0 && unitMap[id] != null && unitMap[id].unitType == Unit.eUnitType.Hunter)
                {
                    return (Unit.HunterUnit)unitMap[id];
                }
            }
            return null;
        }

        // isRideOn: the enemy wants to stand on the target rather than next to it.
        static bool _IsAimTarget(FieldManager mngr, Unit.EnemyUnit enemy, Unit.UnitBase unit, out bool isRideOn)
        {
            // Habits are checked in a fixed order and the first one the enemy has decides. Any
            // later habits are ignored.
            isRideOn = false;
            if (unit == null)
            {
                return false;
            }

            ushort enemyID = enemy.zenbeZo;
            // Hunter-aiming enemies target every hunter without Hide, and nothing else.
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_AIM_HUNTER))
            {
                if (unit.unitType != Unit.eUnitType.Hunter)
                {
                    return false;
                }
                return !((Unit.HunterUnit)unit).IsHavingSkill(ZenbeZo.eSkill.Hide);
            }
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_AIM_ROCK))
            {
                return _IsTrap(unit, ZenbeZo.eTrap.Rock);
            }
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_AIM_TREE))
            {
                return _IsTrap(unit, ZenbeZo.eTrap.Tree) || _IsTrap(unit, ZenbeZo.eTrap.RedTree);
            }
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_AIM_TREE_ONLY))
            {
                return _IsTrap(unit, ZenbeZo.eTrap.Tree);
            }
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_AIM_OASIS))
            {
                return _IsTrap(unit, ZenbeZo.eTrap.Oasis);
            }
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_AIM_FOREST_BUG))
            {
                return _IsEnemy(unit, ZenbeZo.eEnemy.ForestBug);
            }
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_AIM_KOUMOKUTEN))
            {
                return _IsEnemy(unit, ZenbeZo.eEnemy.Koumokuten);
            }
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_AIM_SUMMON_TERRITORY))
            {
                // isRideOn is set before the target check, so it is true even when false is
                // returned. Callers skip the unit in that case.
                isRideOn = true;
                // A stand-on target is not aimed at while the enemy already stands on a trap of
                // the same kind.
                return _IsTrap(unit, ZenbeZo.eTrap.SummonTerritory) && !_IsOnTrap(mngr, enemy, ZenbeZo.eTrap.SummonTerritory);
            }
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_AIM_MARMEID))
            {
                return _IsEnemy(unit, ZenbeZo.eEnemy.Marmeid);
            }
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_AIM_WATER_POOL))
            {
                isRideOn = true;
                return _IsTrap(unit, ZenbeZo.eTrap.WaterPool) && !_IsOnTrap(mngr, enemy, ZenbeZo.eTrap.WaterPool);
            }
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_AIM_BUTTERFLY))
            {
                isRideOn = true;
                return _IsTrap(unit, ZenbeZo.eTrap.Butterfly) && !_IsOnTrap(mngr, enemy, ZenbeZo.eTrap.Butterfly);
            }
            if (ZenbeZo.ZenbeZoManager.IsHavingHabit(enemyID, HABIT_SULFUR))
            {
                isRideOn = true;
                return _IsTrap(unit, ZenbeZo.eTrap.SulfurEarth) && !_IsOnTrap(mngr, enemy, ZenbeZo.eTrap.SulfurEarth);
            }
            return false;
        }

        /// <summary>
        /// Both checks require the matching unit type, so a zenbeZo shared across types cannot
        /// match.
        /// </summary>
        static bool _IsTrap(Unit.UnitBase unit, ZenbeZo.eTrap trap)
        {
            return unit.unitType == Unit.eUnitType.Trap && unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(trap);
        }

        /// <summary>
        /// Like _IsTrap, this matches only units of the Enemy type whose zenbeZo is the given
        /// kind's ID.
        /// </summary>
        static bool _IsEnemy(Unit.UnitBase unit, ZenbeZo.eEnemy enemyType)
        {
            return unit.unitType == Unit.eUnitType.Enemy && unit.zenbeZo == ZenbeZo.ZenbeZoManager.GetEnemyID(enemyType);
        }

        /// <summary>
        /// Checks the trap under the enemy's own square, as reported by the FieldManager.
        /// </summary>
        static bool _IsOnTrap(FieldManager mngr, Unit.EnemyUnit enemy, ZenbeZo.eTrap trap)
        {
            Unit.TrapUnit trapUnit = mngr.GetTrapFromSquareID(enemy.squareID);
            return trapUnit != null && trapUnit.zenbeZo == ZenbeZo.ZenbeZoManager.GetTrapID(trap);
        }

        #endregion
    }
}
