/*
 * Contract for a UI selectable that handles cancel: it sets a sprite, colour and trigger for the
 * disabled-highlighted state, per-direction auto-navigation flags, and a CancelEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rewired.UI.ControlMapper {
    public interface ICustomSelectable : ICancelHandler {
        Sprite disabledHighlightedSprite { get; set; }
        Color disabledHighlightedColor { get; set; }
        string disabledHighlightedTrigger { get; set; }
        bool autoNavUp { get; set; }
        bool autoNavDown { get; set; }
        bool autoNavLeft { get; set; }
        bool autoNavRight { get; set; }

        event UnityAction CancelEvent;
    }
}
