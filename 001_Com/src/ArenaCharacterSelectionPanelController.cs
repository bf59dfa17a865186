/*
 * Lets the player step through the characters an arena offers and shows the chosen one's selection
 * image. Initialize fetches the list, shows or hides the previous and next buttons, and selects
 * the first entry. The next and previous methods wrap around the list and both go through
 * SelectCharacter, which stores the index and swaps the sprite. selectedCharacterId reads the list
 * at the stored index, so Initialize must run first.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ArenaCharacterSelectionPanelController : MonoBehaviour
{
    public ArenaInfo arenaInfo { get; private set; }
    public Image imageSelection;
    public Button buttonPrevious;
    public Button buttonNext;

    int selectedIndex;
    List<CharacterId> selectableCharacterIds;

    public CharacterId selectedCharacterId { get { return selectableCharacterIds[selectedIndex]; } }

    public void Initialize(ArenaInfo arenaInfo)
    {
        this.arenaInfo = arenaInfo;

        // Get arena available characters
        selectableCharacterIds = arenaInfo.GetSelectableAndAvailableCharacterIds();
        // With zero or one character there is nothing to cycle through, so both arrows are hidden.
        if (selectableCharacterIds.Count <= 1)
        {
            // Hide selector buttons
            buttonPrevious.gameObject.SetActive(false);
            buttonNext.gameObject.SetActive(false);
        }
        else
        {
            // Show selector buttons
            buttonPrevious.gameObject.SetActive(true);
            buttonNext.gameObject.SetActive(true);
        }

        // Reset selection
        if (selectableCharacterIds.Count > 0)
        {
            // An empty list leaves the index and the image unchanged.
            this.SelectCharacter(0);
        }
    }

    public void SelectNextCharacter()
    {
        // Wraps from the last entry to the first: with 3 characters at index 2, (2 + 1) % 3 = 0.
        var index = (selectedIndex + 1) % selectableCharacterIds.Count;
        this.SelectCharacter(index);
    }

    public void SelectPreviousCharacter()
    {
        // Adding Count before the modulo keeps the result from going negative: with 3 characters
        // at index 0, (0 - 1 + 3) % 3 = 2, which is the last entry.
        var index = (selectedIndex - 1 + selectableCharacterIds.Count) % selectableCharacterIds.Count;
        this.SelectCharacter(index);
    }

    /// <summary>
    /// The index is not range-checked, so it must lie within the selectable list.
    /// </summary>
    public void SelectCharacter(int index)
    {
        selectedIndex = index;

        var characterId = selectableCharacterIds[selectedIndex];
        imageSelection.sprite = ArenaInfoManager.LoadCharacterSelectionImage(characterId);
    }
}
