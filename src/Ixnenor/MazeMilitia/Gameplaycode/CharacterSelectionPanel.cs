/*
 * Runs a character picker. Each enable loads the panel sprites and character textures from
 * Resources as copies and skins the bars, the buttons and every grid thumbnail; each disable
 * destroys those copies. Start restores the saved pick, or otherwise applies and stores the preset
 * currentlySelectedCharacter. Picking a thumbnail moves the highlight and puts the matching
 * texture on the model. Only the OK button, or Start when nothing was saved, writes the pick into
 * CharacterConfigurationData. The selected object's name is the shared key for the texture lookup,
 * the thumbnail sprite and the saved config.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Ixnenor.MazeMilitia.Gameplaycode
{
    public class CharacterSelectionPanel : MonoBehaviour
    {
        #region ClassMemebers
        public Atlas panelAtlas;
        public TextureReferencesByName characterTextureAtlas;

        public GameObject currentlySelectedCharacter;
        public Renderer modelRenderer;

        public Image topbarImage;
        public Button okButton;
        public Button backButton;
        public Image bottomBarImage;
        public RectTransform centerRectTransform;

        private IButtonAnimation _buttonAnimationBehaviour = new ButtonUpDownAnimation();

        /// <summary>
        /// Set in Start from MainMenuManager's BackButtonPressed, so it is null until Start has
        /// run.
        /// </summary>
        Action backButtonAction;
        #endregion

        #region UnityCallbackMethods
        /// <summary>
        /// Animation comes first because ApplyConfigsOnModelPlayer reads
        /// currentlySelectedCharacter, which AnimateSelectedButton passes by reference to
        /// Utility.ToggleSliderSelection.
        /// </summary>
        public void OnCharacterSelected(GameObject selectedObject)
        {
            AnimateSelectedButton(selectedObject);
            ApplyConfigsOnModelPlayer();
        }

        /// <summary>
        /// Picking a thumbnail changes only the model; the pick is stored here.
        /// </summary>
        public void OnOkButtonClicked()
        {
            SetSelectedCharacterConfig();

        }

        public void OnBackButtonClicked()
        {
            backButtonAction();
        }
        #endregion

        #region HelperMethods
        void SetSelectedCharacterConfig()
        {
            CharacterConfigurationData.Instance.ClothColorName = currentlySelectedCharacter.name;
        }

        /// <summary>
        /// Requires currentlySelectedCharacter to be set; its name selects the texture from the
        /// TextureReferencesByName copy.
        /// </summary>
        void ApplyConfigsOnModelPlayer()
        {
            modelRenderer.material.mainTexture = characterTextureAtlas.GetTexture(currentlySelectedCharacter.name);
        }

        /// <summary>
        /// UnLoadTextures destroys these copies, not the loaded assets; the references to the
        /// originals are dropped before UnloadUnusedAssets. Every grid child needs at least three
        /// children: child 0 gets the thumbnailselected sprite and is the highlight that
        /// AnimateSelectedButton toggles, child 1 gets the background, and child 2 gets the sprite
        /// named after the grid child.
        /// </summary>
        void LoadTextures()
        {
            var panelAtlasFromResources = Resources.Load<Atlas>("CharacterSelectionScreenAtlas");
            panelAtlas = GameObject.Instantiate(panelAtlasFromResources);

            var characterTextureReferenceObject = Resources.Load<TextureReferencesByName>("PlayerTextureReferences");
            characterTextureAtlas = GameObject.Instantiate(characterTextureReferenceObject);

            panelAtlas.AssignSprite(topbarImage, "topbar");
            panelAtlas.AssignSprite(okButton.image, "buttonbg");
            panelAtlas.AssignSprite(backButton.image, "buttonbg");
            panelAtlas.AssignSprite(bottomBarImage, "bottombar");

            Transform grid = GetComponentInChildren<GridLayoutGroup>().transform;
            for (int i = 0; i < grid.childCount; i++)
            {
                Transform child = grid.GetChild(i);
                panelAtlas.AssignSprite(child.GetChild(0).GetComponent<Image>(), "thumbnailselected");
                panelAtlas.AssignSprite(child.GetChild(1).GetComponent<Image>(), "thumbnailbg");
                panelAtlas.AssignSprite(child.GetChild(2).GetComponent<Image>(), child.name);
            }

            panelAtlasFromResources = null;
            characterTextureReferenceObject = null;

            Resources.UnloadUnusedAssets();
        }

        void UnLoadTextures()
        {
            if (panelAtlas != null)
            {
                panelAtlas.DestroyAtlas();
            }
            if (characterTextureAtlas != null)
            {
                characterTextureAtlas.DestroyAtlas();
            }
        }

        bool IsDataSaved()
        {
            return CharacterConfigurationData.Instance.IsDataSaved();
        }
        /// <summary>
        /// The first callback hides child 0 of the current selection, if there is one; the second
        /// shows child 0 of nextSelection.
        /// </summary>
        void AnimateSelectedButton(GameObject nextSelection)
        {
            Utility.ToggleSliderSelection(nextSelection, ref currentlySelectedCharacter, _buttonAnimationBehaviour,
                                          () =>
                                          {
                                              if (currentlySelectedCharacter != null)
                                              {
                                                  currentlySelectedCharacter.transform.GetChild(0).gameObject.SetActive(false);
                                              }
                                          }
                                          ,
                                          () =>
                                          {
                                              nextSelection.transform.GetChild(0).gameObject.SetActive(true);
                                          });
        }

        GameObject GetGameObjectHavingName(string playerName)
        {
            Transform grid = GetComponentInChildren<GridLayoutGroup>().transform;
            return Utility.GetChildOfName(grid, playerName);
        }

        void CenterOnItem(RectTransform target)
        {
            var scrollView = GetComponentInChildren<ScrollRect>();
            Utility.GetItemInMaskAreaInScrollRect(target, scrollView);
        }

        /// <summary>
        /// Keeps the preset selection when no grid child has the saved name. Either way one must
        /// exist, since it is then textured and centered.
        /// </summary>
        void RestoreData()
        {
            GameObject playerToSelect = GetGameObjectHavingName(CharacterConfigurationData.Instance.ClothColorName);
            if (playerToSelect != null)
            {
                currentlySelectedCharacter = playerToSelect;
            }

            AnimateSelectedButton(currentlySelectedCharacter);
            ApplyConfigsOnModelPlayer();//With already selected name in player data
            CenterOnItem(currentlySelectedCharacter.GetComponent<RectTransform>());

        }
        #endregion

        #region OnDestroyCallback
        void OnEnable()
        {
            LoadTextures();
        }

        #endregion

        #region OnStartSetBackButtonAction
        /// <summary>
        /// OnEnable, and so LoadTextures, runs before Start, so the texture copy exists when Start
        /// applies it. With nothing saved and no preset, nothing is highlighted or stored.
        /// </summary>
        void Start()
        {
            backButtonAction = torrelio.ui.mazemilitia.MainMenuManager.Instance.BackButtonPressed;
            //Condition for main menu
            if (IsDataSaved())
            {
                RestoreData();
            }
            else
            {
                if (currentlySelectedCharacter != null)
                {
                    AnimateSelectedButton(currentlySelectedCharacter);
                    ApplyConfigsOnModelPlayer();//With already selected name in player data
                    SetSelectedCharacterConfig();
                }
            }
        }
        #endregion

        void OnDisable()
        {
            UnLoadTextures();
        }
    }
}
