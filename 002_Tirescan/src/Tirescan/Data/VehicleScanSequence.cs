/*
 * Orders the tires of a project into a scan sequence and tracks which tire is to be measured next.
 * UpdateSequenceList builds the order from the ScanSequenceWay in stages: positions from an
 * optional custom list come first. Unless that list already covers every tire, a walk around the
 * axles and sides in the chosen direction follows. Any tires still missing are appended in project
 * order. UpdateSequence then moves CurrentIndex to the first tire still waiting for measurement,
 * or to -1 when none is left. Setting SequenceWay runs both in that order, and ScanSequenceChanged
 * fires when the list is rebuilt or the index changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using LANNELIO;

namespace Tirescan.Data
{
    public class VehicleScanSequence
    {
        /// <summary>
        /// A null project yields an empty sequence.
        /// </summary>
        public TireMapProject? Project { get; protected set; }

        private ScanSequenceWay _sequenceWay;

        private TireMap[] _sequenceList = new TireMap[0];
        public TireMap[] SequenceList
        {
            get => _sequenceList;
            private set
            {
                // A null list is stored as an empty array, so Length and EndReached never need a
                // null check.
                _sequenceList = value ?? new TireMap[0];
            }
        }

        public ScanSequenceWay SequenceWay
        {
            get => _sequenceWay;
            // The list must be rebuilt before UpdateSequence runs, because UpdateSequence searches
            // the new list for the first waiting tire.
            set
            {
                _sequenceWay = value;
                UpdateSequenceList();
                UpdateSequence();
            }
        }
        /// <summary>
        /// Also true for an empty list, whatever the index is.
        /// </summary>
        public bool EndReached => CurrentIndex == -1 || SequenceList.Length == 0;
        public bool IsAtBegin => CurrentIndex == 0;
        public int Length => SequenceList.Length;

        /// <summary>
        /// -1 means no tire is waiting, or the sequence has not yet been computed.
        /// </summary>
        private int _currentIndex = -1;
        public int CurrentIndex
        {
            get => _currentIndex;
            set
            {
                // Assigning the same value raises nothing, so subscribers see only real moves.
                if (_currentIndex != value)
                {
                    _currentIndex = value;
                    ScanSequenceChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public bool HasCustomSequence => SequenceWay.HasCustomSequence;

        /// <summary>
        /// True only when the custom positions match, in order and count, the locations of the
        /// whole built list. Custom [A, B] on a project with three tires yields a list of three, so
        /// the result is false. SequenceEqual uses the default equality of TirePosition, not the
        /// WithoutTireType matching used when the list is built.
        /// </summary>
        public bool IsCustomSequenceComplete
        {
            get
            {
                var custom = CustomSequence;
                var ordered = SequenceList;
                if (custom != null && custom.Any() && ordered != null && ordered.Length > 0)
                {
                    var customOrdered = ordered.Select(tire => tire.GetLocation());
                    return custom.SequenceEqual(customOrdered);
                }

                return false;
            }
        }

        public IEnumerable<TirePosition> CustomSequence => SequenceWay.CustomSequence;

        public VehicleScanSequence(ScanSequenceWay way, TireMapProject project)
        {
            // Project is assigned first because the SequenceWay setter immediately rebuilds the
            // list from it.
            this.Project = project;
            this.SequenceWay = way;
        }

        public event EventHandler? ScanSequenceChanged;

        /// <summary>
        /// Always scans from index 0, so a tire earlier in the list that is set back to
        /// WaitForMeasure pulls the index back. Statuses [not waiting, waiting, waiting] give 1,
        /// and a list with no waiting tire gives -1.
        /// </summary>
        public void UpdateSequence()
        {
            int nextIndex = 0;

            for (; nextIndex < SequenceList.Length; nextIndex++)
            {
                if (SequenceList[nextIndex].MeasureStatus == EMeasurementStatus.WaitForMeasure)
                {
                    break;
                }
            }

            // The loop reaches Length only when no tire is waiting.
            if (nextIndex >= Length)
            {
                nextIndex = -1;
            }

            CurrentIndex = nextIndex;
        }

        /// <summary>
        /// Keeps sequence order, so the first entry is the tire UpdateSequence would select.
        /// </summary>
        public TireMap[] GetRemaining()
        {
            List<TireMap> remaining = new List<TireMap>();

            foreach (var tire in SequenceList)
            {
                if (tire.MeasureStatus == EMeasurementStatus.WaitForMeasure)
                {
                    remaining.Add(tire);
                }
            }

            return remaining.ToArray();
        }

        /// <summary>
        /// Returns null at index 0 and at the end marker -1.
        /// </summary>
        public TireMap? GetPrevious()
        {
            if (CurrentIndex - 1 >= 0)
            {
                return SequenceList[CurrentIndex - 1];
            }

            return null;
        }

        public TireMap? GetCurrent()
        {
            if (EndReached)
            {
                return null;
            }

            return SequenceList[CurrentIndex];
        }

        /// <summary>
        /// At the end marker -1, this returns the first tire of a non-empty list.
        /// </summary>
        public TireMap? GetNext()
        {
            if (CurrentIndex + 1 < Length)
            {
                return SequenceList[CurrentIndex + 1];
            }

            return null;
        }

        /// <summary>
        /// Unlike UpdateSequence, this search starts at the current index and never looks back; -1
        /// is treated as 0. It is called only when the index is -1 or beyond the new list, so an
        /// index of 5 on a list of 4 tires gives -1.
        /// </summary>
        private int FindNext()
        {
            int i = CurrentIndex;
            i = i < 0 ? 0 : i;
            for (; i < SequenceList.Length; i++)
            {
                if (SequenceList[i].MeasureStatus == EMeasurementStatus.WaitForMeasure)
                {
                    break;
                }
            }

            if (i >= Length)
            {
                i = -1;
            }

            return i;
        }

        /// <summary>
        /// Matching ignores tire type. Returns -1 when there is no custom sequence or no entry
        /// matches.
        /// </summary>
        public int IndexOfCustomScanSequence(TirePosition tirePosition)
        {
            if (HasCustomSequence)
            {
                int i = 0;
                foreach (var pos in CustomSequence)
                {
                    if (tirePosition.Equals(pos, ETirePositionMatching.WithoutTireType))
                    {
                        return i;
                    }

                    i++;
                }
            }

            return -1;
        }

        private void SetEnd()
        {
            CurrentIndex = -1;
        }

        /// <summary>
        /// Builds the order in up to three stages, where the walk and the final append add only
        /// tires not yet listed. It then keeps CurrentIndex if the index still fits the new list.
        /// </summary>
        public void UpdateSequenceList()
        {
            List<TireMap> sequenceList = new List<TireMap>();
            var tires = Project?.Tires;

            if (Project is not null && Project.AxleCount > 0)
            {
                // Unsorted skips all ordering here and leaves every tire to the final append in
                // project order.
                if (SequenceWay.Direction != ESequenceDirection.Unsorted)
                {
                    int nextAxle;
                    ESide nextAxleSide;

                    // At each stop, twin types are tried in this order. Single always comes first;
                    // the Inner/Outer order follows TwinPriority unless the first custom position
                    // names a twin side.
                    List<ETwinType> twinTypes = new List<ETwinType>() { ETwinType.Single };

                    bool buildRemainingSequence = false;

                    if (!SequenceWay.HasCustomSequence)
                    {
                        GetDefaultStartLocation(out nextAxle, out nextAxleSide);
                        if (SequenceWay.TwinPriority == ETwinPriority.Single)
                        {
                            twinTypes.AddRange(new[] { ETwinType.Inner, ETwinType.Outer });
                        }
                        else
                        {
                            twinTypes.AddRange(new[] { ETwinType.Outer, ETwinType.Inner });
                        }
                    }
                    else
                    {
                        var custom = (SequenceWay.CustomSequence ?? new TirePosition[0]);
                        var first = SequenceWay.CustomSequence.FirstOrDefault();

                        nextAxle = first.Axle;
                        nextAxleSide = first.AxlePos;

                        // A side value of zero or below falls back to the default start, which
                        // replaces the axle as well, even when the custom entry named one.
                        if (nextAxleSide <= 0)
                        {
                            GetDefaultStartLocation(out nextAxle, out nextAxleSide);
                        }

                        var start = first.TwinTirePos;

                        if (start == ETwinType.Inner)
                        {
                            twinTypes.Add(ETwinType.Inner);
                            twinTypes.Add(ETwinType.Outer);
                        }
                        else if (start == ETwinType.Outer)
                        {
                            twinTypes.Add(ETwinType.Outer);
                            twinTypes.Add(ETwinType.Inner);
                        }
                        else
                        {
                            if (SequenceWay.TwinPriority == ETwinPriority.Single)
                            {
                                twinTypes.AddRange(new[] { ETwinType.Inner, ETwinType.Outer });
                            }
                            else
                            {
                                twinTypes.AddRange(new[] { ETwinType.Outer, ETwinType.Inner });
                            }
                        }

                        foreach (var pos in custom)
                        {

                            // Each custom position takes the first tire that matches it without
                            // regard to tire type; positions with no tire are skipped.
                            TireMap? tire = Project.GetByLocation(pos, ETirePositionMatching.WithoutTireType).FirstOrDefault();

                            if (tire != null)
                            {
                                sequenceList.Add(tire);
                            }
                        }

                        // True when every project tire already appears in the custom list; the
                        // axle walk below is then skipped.
                        buildRemainingSequence = !tires.Any(tire => !sequenceList.Any(orderedTire => orderedTire == tire));
                    }

                    var direction = SequenceWay.Direction;

                    // The walk needs more than one tire; a project with a single tire takes the
                    // branch below and lists only that tire.
                    if (!buildRemainingSequence && Project.Count > 1 && direction != ESequenceDirection.Unsorted)
                    {

                        int axle = nextAxle;
                        ESide side = nextAxleSide;
                        ESide previousSide = side;

                        TireMap? nextTire;

                        // A start on LeftInner also counts as the left side for SideToSide and
                        // AxleWise.
                        bool isLeftSide = nextAxleSide == ESide.Left || nextAxleSide == ESide.LeftInner;
                        // A start on the highest axle makes SideToSide and AxleWise step through
                        // the axles downward instead of upward.
                        bool firstTireIsHighestAxle = nextAxle == Project.AxleCount;
                        // The loop ends only through a break, either when the walk returns to the
                        // start axle and side or for a direction without a branch below.
                        while (true)
                        {
                            foreach (var twinType in twinTypes)
                            {
                                // Every twin type is looked up at each stop, so dual tires at one
                                // position are listed next to each other.
                                nextTire = Project.GetByLocation(axle, side, twinType).FirstOrDefault();

                                if (nextTire != null && !sequenceList.Contains(nextTire))
                                {
                                    sequenceList.Add(nextTire);
                                }
                            }


                            // Clockwise runs down the left side to axle 1, crosses via LeftInner,
                            // runs up the right side to the highest axle, then crosses back via
                            // LeftInner. For 2 axles starting at axle 1 Left, the stops are (1,
                            // Left), (1, LeftInner), (1, Right), (2, Right), (2, LeftInner), (2,
                            // Left), and the loop breaks on returning to (1, Left).
                            if (direction == ESequenceDirection.Clockwise)
                            {
                                if (side == ESide.Left)
                                {
                                    if (axle > 1)
                                    {
                                        axle--;
                                    }
                                    else
                                    {
                                        previousSide = ESide.Left;
                                        side = ESide.LeftInner;
                                    }
                                }
                                else if(side == ESide.Right)
                                {
                                    if (axle < Project.AxleCount)
                                    {
                                        axle++;
                                    }
                                    else
                                    {
                                        previousSide = ESide.Right;
                                        side = ESide.LeftInner;
                                    }
                                }
                                else
                                {
                                    // With several axles, the side after a crossing depends on
                                    // whether the walk is at axle 1. With a single axle, only
                                    // previousSide shows which side it came from.
                                    if(Project.AxleCount > 1 ? axle <= 1 : previousSide == ESide.Left)
                                    {
                                        side = ESide.Right;
                                    }
                                    else
                                    {
                                        side = ESide.Left;
                                    }
                                }

                                // The start position is checked only after a move, so the first
                                // stop is never taken for the end.
                                if (axle == nextAxle)
                                {
                                    if (side == nextAxleSide)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if(direction == ESequenceDirection.Counterclockwise)
                            {
                                // Counterclockwise mirrors the clockwise walk: for 2 axles
                                // starting at (1, Left), the stops are (1, Left), (2, Left), (2,
                                // LeftInner), (2, Right), (1, Right), (1, LeftInner).
                                if (side == ESide.Left)
                                {
                                    if (axle < Project.AxleCount)
                                    {
                                        axle++;
                                    }
                                    else
                                    {
                                        previousSide = ESide.Left;
                                        side = ESide.LeftInner;
                                    }
                                }
                                else if (side == ESide.Right)
                                {
                                    if (axle > 1)
                                    {
                                        axle--;
                                    }
                                    else
                                    {
                                        previousSide = ESide.Right;
                                        side = ESide.LeftInner;
                                    }
                                }
                                else
                                {
                                    if (Project.AxleCount > 1 ? axle <= 1 : previousSide == ESide.Right)
                                    {
                                        side = ESide.Left;
                                    }
                                    else
                                    {
                                        side = ESide.Right;
                                    }
                                }

                                if (axle == nextAxle)
                                {
                                    if (side == nextAxleSide)
                                    {
                                        break;
                                    }
                                }
                            }
                            else if (direction == ESequenceDirection.SideToSide)
                            {
                                // SideToSide covers one whole side across all axles, wraps back to
                                // the start axle, then covers the LeftInner row, then the other
                                // side. From (1, Left) on 2 axles, the stops are (1, Left), (2,
                                // Left), (1, LeftInner), (2, LeftInner), (1, Right), (2, Right),
                                // and the Right branch then breaks.
                                if (side == ESide.Left)
                                {
                                    if (!firstTireIsHighestAxle)
                                    {
                                        axle++;
                                    }
                                    else
                                    {
                                        axle--;
                                    }

                                    // Past either end, the axle wraps to the start end: axle 3 on
                                    // a 2-axle vehicle becomes 1 when walking upward, and axle 0
                                    // becomes the highest axle when walking downward.
                                    if (axle == 0 || axle > Project.AxleCount)
                                    {
                                        axle = firstTireIsHighestAxle ? Project.AxleCount : 1;
                                    }

                                    if (axle == nextAxle)
                                    {
                                        if (isLeftSide)
                                        {
                                            side = ESide.LeftInner;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                                else if (side == ESide.LeftInner)
                                {
                                    if (!firstTireIsHighestAxle)
                                    {
                                        axle++;
                                    }
                                    else
                                    {
                                        axle--;
                                    }

                                    if (axle == 0 || axle > Project.AxleCount)
                                    {
                                        axle = firstTireIsHighestAxle ? Project.AxleCount : 1;
                                    }

                                    if (axle == nextAxle)
                                    {
                                        if (isLeftSide)
                                        {
                                            side = ESide.Right;
                                        }
                                        else
                                        {
                                            side = ESide.Left;
                                        }
                                    }
                                }
                                else if (side == ESide.Right)
                                {
                                    if (!firstTireIsHighestAxle)
                                    {
                                        axle++;
                                    }
                                    else
                                    {
                                        axle--;
                                    }

                                    if (axle == 0 || axle > Project.AxleCount)
                                    {
                                        axle = firstTireIsHighestAxle ? Project.AxleCount : 1;
                                    }

                                    if (axle == nextAxle)
                                    {
                                        if (isLeftSide)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            side = ESide.LeftInner;
                                        }
                                    }
                                }
                            }
                            else if (direction == ESequenceDirection.AxleWise)
                            {
                                // AxleWise finishes one axle before moving on. From a left start,
                                // it goes Left, then LeftInner, then steps the side value; the
                                // axle advances only when leaving the side opposite the start.
                                if (side == ESide.Left)
                                {
                                    if (isLeftSide)
                                    {
                                        side = ESide.LeftInner;
                                    }
                                    else
                                    {
                                        side = ESide.Right;
                                    }
                                    
                                    if (!isLeftSide)
                                    {
                                        if (!firstTireIsHighestAxle)
                                        {
                                            axle++;
                                        }
                                        else
                                        {
                                            axle--;
                                        }
                                    }
                                }
                                else if(side == ESide.Right)
                                {
                                    if (!isLeftSide)
                                    {
                                        side = ESide.LeftInner;
                                    }
                                    else
                                    {
                                        side = ESide.Left;
                                    }

                                    if (isLeftSide)
                                    {
                                        if (!firstTireIsHighestAxle)
                                        {
                                            axle++;
                                        }
                                        else
                                        {
                                            axle--;
                                        }
                                    }
                                }
                                else
                                {
                                    if (isLeftSide)
                                    {
                                        // The next side is the ESide value one above or below the
                                        // current one, so this step depends on the declaration
                                        // order of that enum.
                                        side++;
                                    }
                                    else
                                    {
                                        side--;
                                    }
                                }

                                // A negative axle wraps to the highest axle, and an axle above the
                                // highest wraps to 1.
                                if (axle < 0)
                                {
                                    axle = Project.AxleCount;
                                }
                                else if (axle > Project.AxleCount)
                                {
                                    axle = 1;
                                }

                                if (axle == nextAxle && side == nextAxleSide)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        } // End While
                    }
                    else if (!buildRemainingSequence)
                    {
                        // With one tire there is nothing to walk, so the first element is listed
                        // if it is a TireMap.
                        if (Project.Elements.FirstOrDefault().Value is TireMap onlyTire)
                        {
                            sequenceList.Add(onlyTire);
                        }
                    }
                }
                // Appends, in project order, the tires the walk did not reach, or every tire when
                // the direction is Unsorted.
                var second = tires.Where(tire => !sequenceList.Contains(tire));

                if (second.Any())
                {
                    sequenceList.AddRange(second);
                }
            }
            else if (Project != null && Project.Tires != null)
            {
                // Without axles, the sequence is the project's own tire order.
                sequenceList = new List<TireMap>(Project.Tires);
            }

            this.SequenceList = sequenceList.ToArray();

            // A still-valid index is kept even when its tire has been measured; only the
            // SequenceWay setter also calls UpdateSequence to move it.
            if (CurrentIndex == -1 || CurrentIndex > Length - 1)
            {
                CurrentIndex = FindNext();
            }

            // Raised on every rebuild, so when the index also changed, subscribers are notified
            // twice.
            ScanSequenceChanged?.Invoke(this, EventArgs.Empty);
        }

        private void GetDefaultStartLocation(out int startAxle, out ESide startSide)
        {
            // FrontLeft and FrontRight start on axle 1; any other location starts on the highest
            // axle, or on 0 without a project. RearRight on a 3-axle vehicle gives (3, Right).
            startAxle = SequenceWay.DefaultStartLocation == ESequenceStartLocation.FrontLeft || SequenceWay.DefaultStartLocation == ESequenceStartLocation.FrontRight ? 1 : Project?.AxleCount ?? 0;
            startSide = SequenceWay.DefaultStartLocation == ESequenceStartLocation.FrontLeft || SequenceWay.DefaultStartLocation == ESequenceStartLocation.RearLeft ? ESide.Left : ESide.Right;
        }
    }
}
