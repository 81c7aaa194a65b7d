/*
 * Runs the per-player character picker: each player moves a selector across the character
 * thumbnails, locks a pick, and the screen advances to stage select once every player has one.
 * Picks are mirrored into GameData.SelectedCharacters, so a rebuild after a player joins or leaves
 * restores them. In the local `selections` array, -1 means the player has not picked yet. Input is
 * read only while `back` is true, which is between this slide finishing its appearance and
 * starting to hide.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using Rewired.Integration.UnityUI;

public class CharacterSelectScreen : SlideSingleton<CharacterSelectScreen>
{
    [SerializeField] string horizontalAxis;
    [SerializeField] string confirmButton;
    [SerializeField] RectTransform[] charactersThumbnails;

    [SerializeField] RectTransform[] playersSelector;

    [SerializeField] Image[] playersSelection;
    [SerializeField] Sprite[] NoSelections;

    [SerializeField] Button confirmSelection;

    int charactersCount;
    int playersCount;

    /// <summary>
    /// Per-player index of the thumbnail the selector sits on; it is always clamped into the
    /// character range.
    /// </summary>
    int[] hovers;
    /// <summary>
    /// Per-player locked character index, or -1 while that player has not picked.
    /// </summary>
    int[] selections;

    bool back;

    RewiredStandaloneInputModule inputHandler;

    public CharacterSelectScreen() { }

    public void Start()
    {
        inputHandler = FindObjectOfType<RewiredStandaloneInputModule>();

        // In Slide, FadeOut is the animation that brings a slide onto the screen. So input opens
        // once the slide is fully shown, and the UI module then listens to every Rewired player;
        // both are switched off as soon as the slide starts leaving.
        Slide.OnAfterFadeOut += () => { back = true; inputHandler.UseAllRewiredGamePlayers = false; };
        Slide.OnBeforeFadeIn += () => { back = false; inputHandler.UseAllRewiredGamePlayers = true; };

        // Builds the arrays before the first Update, because PlayersNavigation and HoverCharacter
        // index into them.
        RefreshPlayersSelection(-1);

        PersistentSingleton<InputHandler>.Instance.OnPlayerJoin += RefreshPlayersSelection;
        PersistentSingleton<InputHandler>.Instance.OnPlayerLeave += RefreshPlayersSelection;
    }

    /// <summary>
    /// Recreates both arrays at the current player count, so every join or leave rebuilds all rows
    /// from GameData.
    /// </summary>
    void RefreshPlayersSelection(int playerId)
    {
        charactersCount = PersistentSingleton<GameData>.Instance.Characters.Length;
        playersCount = PersistentSingleton<GameData>.Instance.PlayersCount;
        selections = new int[playersCount];
        hovers = new int[playersCount];

        for (int i = 0; i < playersCount; i++)
        {
            if (PersistentSingleton<GameData>.Instance.SelectedCharacters[i] != -1)
            {
                // A fresh int array holds 0, not -1, and HoverCharacter returns early when a
                // selection exists. Setting -1 first lets the stored character be hovered before
                // it is locked again.
                selections[i] = -1;
                HoverCharacter(i, PersistentSingleton<GameData>.Instance.SelectedCharacters[i]);
                SelectCharacter(i);
            }
            else
            {
                UnselectCharacter(i);
                HoverCharacter(i, 0);
            }
        }

        confirmSelection.interactable = false;
    }

    void OnDestroy()
    {
        // Assigning null drops every handler on these Slide events, not only the ones added in
        // Start.
        Slide.OnAfterFadeOut = null;
        Slide.OnBeforeFadeIn = null;
        PersistentSingleton<InputHandler>.Instance.OnPlayerJoin -= RefreshPlayersSelection;
        PersistentSingleton<InputHandler>.Instance.OnPlayerLeave -= RefreshPlayersSelection;
    }

    void Update() { PlayersNavigation(); }

    public void HoverCharacter(int player, int character)
    {
        if (selections[player] != -1) { return; }
        // Clamps with no wrap-around: with 4 characters, moving right from 3 asks for 4 and stays
        // at 3, and moving left from 0 stays at 0.
        hovers[player] = Mathf.Clamp(character, 0, charactersCount - 1);
        // worldPositionStays is false, so the selector keeps its local layout inside the new
        // thumbnail.
        playersSelector[player].SetParent(charactersThumbnails[hovers[player]], false);
    }

    public void SelectCharacter(int player)
    {
        selections[player] = hovers[player];
        // Stored in GameData before the thumbnail sprite is looked up for this player.
        PersistentSingleton<GameData>.Instance.SelectedCharacters[player] = selections[player];
        playersSelection[player].sprite = PersistentSingleton<GameData>.Instance.GetPlayerThumbnail(player);
        confirmSelection.interactable = AllPlayersConfirm();
    }

    public void UnselectCharacter(int player)
    {
        selections[player] = -1;
        playersSelection[player].sprite = NoSelections[player];
        PersistentSingleton<GameData>.Instance.SelectedCharacters[player] = -1;
        confirmSelection.interactable = AllPlayersConfirm();
    }

    /// <summary>
    /// Returns true when no player is still at -1, including when there are no players at all.
    /// </summary>
    bool AllPlayersConfirm()
    {
        for (int i = 0; i < selections.Length; i++)
        { if (selections[i] == -1) { return false; } }

        return true;
    }

    public void ConfirmSelectedCharacters()
    {
        if (!AllPlayersConfirm()) { return; }
        PersistentSingleton<SlideManager>.Instance.Switch(SlideSingleton<StageSelectScreen>.Slide);
    }

    public void ReturnToPreviousScreen()
    {
        // A slide before the current one in SlideManager's history means a plain GoBack has
        // somewhere to go.
        Slide lastScreen = PersistentSingleton<SlideManager>.Instance.PeekBeforeLast;

        if (lastScreen)
        {
            PersistentSingleton<SlideManager>.Instance.GoBack();
            return;
        }

        MatchMode matchMode = PersistentSingleton<GameData>.Instance.Mode;

        // Without that history, a new one is built with this screen last. The slide before it is
        // the Survival screen when Mode is Survival, and the Strike screen otherwise.
        Slide[] newHistory = {
            SlideSingleton<MainMenuScreen>.Slide,
            matchMode == MatchMode.Survival ? SlideSingleton<SurvivalScreen>.Slide : SlideSingleton<StrikeScreen>.Slide,
            SlideSingleton<CharacterSelectScreen>.Slide
        };

        PersistentSingleton<SlideManager>.Instance.SetCustomHistroy(newHistory);
        PersistentSingleton<SlideManager>.Instance.GoBack();
    }

    void PlayersNavigation()
    {
        if (!back) { return; }

        // Each branch returns after handling one press. So at most one player's action runs per
        // frame, and lower-numbered players win ties.
        for (int i = 0; i < ReInput.players.playerCount; i++)
        {
            Player player = ReInput.players.GetPlayer(i);

            if (player.GetButtonDown(horizontalAxis)) { HoverCharacter(i, hovers[i] + 1); return; }
            if (player.GetNegativeButtonDown(horizontalAxis)) { HoverCharacter(i, hovers[i] - 1); return; }
            if (player.GetButtonDown("UICancel"))
            {
                // Cancel with no pick leaves the screen; cancel after a pick only unlocks that
                // player.
                if (selections[i] == -1) { ReturnToPreviousScreen(); }
                else { UnselectCharacter(i); }

                return;
            }

            if (player.GetButtonDown(confirmButton))
            {
                // A second confirm press tries to advance, which ConfirmSelectedCharacters refuses
                // until all players have picked.
                if (selections[i] == -1) { SelectCharacter(i); }
                else { ConfirmSelectedCharacters(); }
                return;
            }
        }
    }
}
