/*
 * Models focus states as values: a plain FocusState holds only a FocusType, while TemporaryState
 * subclasses also record the FocusType to return to. PopupState adds a dim type and MenuState a
 * tile, and each redefines equality around those fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class FocusState
    {
        public FocusType Type { get; }

        /// <summary>
        /// Popup is rejected so popups are built as PopupState, which carries a return state and
        /// dim type.
        /// </summary>
        public FocusState(FocusType type)
        {
            Type = type;

            if (type == FocusType.Popup)
                throw new Exception("Should use inherited state type");
        }

        /// <summary>
        /// The bool only selects this overload, letting subclasses pass Popup without the check
        /// above.
        /// </summary>
        protected FocusState(FocusType type, bool inherited)
        {
            Type = type;
        }

        public override string ToString()
        {
            return $"{Type}";
        }

        /// <summary>
        /// Equality is by Type alone.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is FocusState other) && Type == other.Type;
        }
    }

    public abstract class TemporaryState : FocusState
    {
        public FocusType ReturnToState { get; }

        public TemporaryState(FocusType currentState, FocusType returnToState) : base(currentState, true)
        {
            ReturnToState = returnToState;
        }
    }

    public class PopupState : TemporaryState
    {
        public CoBA.BPI.DimType DimType { get; }
        /// <summary>
        /// Stays false unless the three-argument constructor sets it.
        /// </summary>
        public bool ReturnToDefaultFocus { get; } = false;

        public PopupState(FocusType returnToState, CoBA.BPI.DimType dimType) : base(FocusType.Popup, returnToState)
        {
            DimType = dimType;
        }

        public PopupState(FocusType returnToState, CoBA.BPI.DimType dimType, bool returnToDefaultFocus)
            : base(FocusType.Popup, returnToState)
        {
            DimType = dimType;
            ReturnToDefaultFocus = returnToDefaultFocus;
        }

        public override string ToString()
        {
            return $"{Type} returnType = {ReturnToState}";
        }

        public override bool Equals(object obj)
        {
            // Compares only DimType, so popups with different return states count as equal.
            return (obj is PopupState other) && DimType == other.DimType;
        }
    }

    public class MenuState : TemporaryState
    {
        public Tile Tile { get; }

        /// <summary>
        /// The return state is derived from the menu type; any FocusType other than the three menu
        /// types throws here.
        /// </summary>
        public MenuState(FocusType focusType, Tile tile) : base(focusType, GetReturnState(focusType))
        {
            Tile = tile;
        }

        private static FocusType GetReturnState(FocusType currentType)
        {
            switch (currentType)
            {
                case FocusType.LauncherMenu:
                    return FocusType.Page;
                case FocusType.SystemMenu:
                    return FocusType.SystemPage;
                case FocusType.PartialMenu:
                    return FocusType.PartialPage;
                default:
                    throw new Exception("Unknown menu type: " + currentType);
            }
        }

        public override string ToString()
        {
            // A null tile prints an empty ID.
            return Type + " tile = " + Tile?.ID;
        }

        public override bool Equals(object obj)
        {
            // Needs the same tile, compared with ==, and the same menu type.
            return (obj is MenuState other) && Tile == other.Tile && Type == other.Type;
        }
    }
}
