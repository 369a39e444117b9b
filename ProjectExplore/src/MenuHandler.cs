/*
 * Runs the game's front-end screens as a tree of nested Menu objects, each holding Option objects
 * that act when chosen. MenuHandler.Update sends each frame to one root menu: the logo and
 * press-start chain before the game has begun, the main menu while no mission runs, and the pause
 * menu during one. That root passes Update and Draw down to its nextMenu whenever its onLowerMenu
 * flag is set. Options report back through handler flags (LoadLevel, LevelToLoad, returnToGame,
 * gameInProgress), which the next Update turns into enabling or disabling the level handler.
 * Button presses are found as edges against Settings.OldGamePadState, and all drawing goes through
 * a sprite batch scaled by 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Module_Basic_Entities;
using ProjectExplore;
using Timer = ProjectExplore.Timer;


//LEVEL FIVE IS OUTRO SCREEN
//LEVEL ZERO IS INTRO SCREEN
namespace ProjectExplore
{

    /// <summary>
    /// Owns the menu tree and decides each frame which root menu runs. It hands control to the
    /// level handler and takes it back by switching its own and the level handler's Enabled and
    /// Visible flags.
    /// </summary>
    public class MenuHandler : DrawableGameComponent
    {
        /// <summary>
        /// Covers the level's size in the batch's unscaled units. Every menu layout is measured
        /// from its center and edges.
        /// </summary>
        public static Rectangle ScreenRectangle = new Rectangle(0, 0, Level.Width, Level.Height);
        /// <summary>
        /// A 150 by 200 box centered on the screen. Options are spread down its height, the cursor
        /// sits left of its left edge, and side notes and the title sit to its right.
        /// </summary>
        public static Rectangle BacktextRectangle = new Rectangle(ScreenRectangle.Center.X - 75, ScreenRectangle.Center.Y - 100, 150, 200);
        /// <summary>
        /// Set true by LoadLevelOption when a level starts. While true, Update and Draw use the
        /// pause menu instead of the main menu, and menus show the frozen game screen in grey
        /// behind them.
        /// </summary>
        public bool gameInProgress = false;
        /// <summary>
        /// Set by an option during a menu Update. Draw in the same frame sees it and paints the
        /// game screen at full brightness, and the next Update clears it after handing control back
        /// to the level handler.
        /// </summary>
        public bool returnToGame;
        /// <summary>
        /// One-shot request: the next Update gives LevelToLoad to the level handler and then clears
        /// this flag.
        /// </summary>
        public bool LoadLevel = false;
        public int LevelToLoad = 0;
        /// <summary>
        /// True while ScreenSizeMenu has captured the title-safe ratio. ScreenSizeMenu's DrawHelper
        /// shows the red border guides only in this state.
        /// </summary>
        public bool changingDisplay = false;

        /// <summary>
        /// One screen of the tree. It keeps a list of options, a selection index, optional free
        /// text, and links to the menu it came from (previousMenu) and the one it opened
        /// (nextMenu). Once onLowerMenu is set, all Update and Draw calls go to nextMenu, so only
        /// the deepest open menu reads input.
        /// </summary>
        private class Menu
        {
            string menuName;
            /// <summary>
            /// Set by LoadMenuOption each time this menu is opened, so a menu reached from both the
            /// main and pause menus goes back to whichever opened it.
            /// </summary>
            public Menu previousMenu;
            public Menu nextMenu;
            public MenuHandler handler;
            /// <summary>
            /// True while a child menu is open. Input, drawing and the background then belong to
            /// nextMenu until the child clears this flag through GoToPreviousMenu or ReturnToTop.
            /// </summary>
            public bool onLowerMenu;
            /// <summary>
            /// Index into optionList. Input keeps it between 0 and numberOfOptions.
            /// </summary>
            public int optionSelected;
            /// <summary>
            /// Holds the highest valid option index, not the count. AddOption leaves it at 0 for
            /// the first option and adds one for each later option, so three options give 2.
            /// </summary>
            protected int numberOfOptions;
            private List<Option> optionList;
            private List<string> textList;
            private List<Vector2> textVector2List;
            private bool optionIsSelected;
            /// <summary>
            /// Stops only the up/down or left/right move sounds. Select and back sounds still play.
            /// </summary>
            protected bool disableUpDownSounds;
            /// <summary>
            /// Stops InputAudio entirely.
            /// </summary>
            protected bool disableSounds;
            /// <summary>
            /// Selection restored whenever the menu is left or reset. Confirmation menus use 1 so
            /// the Back option is selected first.
            /// </summary>
            public int defaultOption;
            public bool disableBackground = false;
            /// <summary>
            /// Chooses whether InputAudio plays move sounds for up/down (true) or left/right
            /// (false). Pages that turn sideways set it false.
            /// </summary>
            protected bool upDownMenu;
            /// <summary>
            /// One rotation shared by every menu, so the cursor keeps spinning without jumping when
            /// menus change. Draw adds one degree per frame, and Update wraps it at 360.
            /// </summary>
            private static int cursorRotation = 0;
            protected bool dontDrawTextBG;
            protected bool dontDrawCursor;
            /// <summary>
            /// Checked by string: "MainMenu" enables the Y button in Input, and "MessageMenu" stops
            /// the purchase key from opening another message on top of itself.
            /// </summary>
            public string Tag;
            public bool disableNag;
            /// <summary>
            /// Shared by all menus and created by the first menu built through the one-argument
            /// constructor. In BuildMenu that is mainMenu, so it exists before any menu updates.
            /// </summary>
            static ParallaxBackground background = null;

            public Menu(MenuHandler handler)
                : this(handler, 0)
            {
                if (background == null) background = new ParallaxBackground(Vector2.Zero, handler.ContentManager.Load<Texture2D>("Images/menus/background"));
            }
            public Menu(MenuHandler handler, int defaultOption)
                : this(handler, defaultOption, "NULL")
            {
            }
            /// <summary>
            /// "NULL" is the marker for no title. DrawHelper compares menuName against it and draws
            /// nothing in that case.
            /// </summary>
            public Menu(MenuHandler handler, int defaultOption, string menuName)
            {
                this.handler = handler;
                optionList = new List<Option>();
                numberOfOptions = 0;
                this.defaultOption = defaultOption;
                this.menuName = menuName;
                optionSelected = this.defaultOption;
                textList = new List<string>();
                textVector2List = new List<Vector2>();
                upDownMenu = true;
            }
            public virtual void Update(GameTime gameTime)
            {
                // The order inside this branch matters. Option labels are refreshed first, sounds
                // are read before Input overwrites Settings.OldGamePadState, and then a confirmed
                // choice runs in the same frame it was pressed.
                if (!onLowerMenu)
                {

                    if (cursorRotation >= 360) cursorRotation = 0;
                    RefreshOptions();
                    background.Update(gameTime);
                    if (!disableSounds) InputAudio(GamePad.GetState(Settings.GlobalPlayerOneIndex, GamePadDeadZone.Circular), Settings.OldGamePadState);
                    Input(GamePad.GetState(Settings.GlobalPlayerOneIndex, GamePadDeadZone.Circular), Settings.OldGamePadState);
                    // Locked options swallow the press without acting. The flag is cleared either
                    // way, so a press never carries over to the next frame.
                    if (optionIsSelected && optionList.Count > 0)
                    {
                        if (!optionList[optionSelected].locked) optionList[optionSelected].DoSomething();
                        optionIsSelected = false;
                    }
                }
                else
                {
                    nextMenu.Update(gameTime);
                }

            }
            public void Draw(SpriteBatch spriteBatch, SpriteFont spriteFont)
            {
                if (!onLowerMenu)
                {
                    // Before a mission, the scrolling background fills the screen. During one, the
                    // captured game frame is drawn grey at one third scale, which cancels the
                    // batch's scale of 3 so it covers the screen exactly.
                    if (!handler.gameInProgress) background.Draw(spriteBatch);
                    else spriteBatch.Draw(gameScreen, Vector2.Zero, null, Color.Gray, 0f, Vector2.Zero, 0.33333f, SpriteEffects.None, 0);
                    if (!dontDrawTextBG)
                    {
                        Texture2D nameBackground = handler.ContentManager.Load<Texture2D>("Images/menus/menu_namebg");
                        // Centers the name panel and its two-line title halfway between the right
                        // edge of the option box and the right edge of the screen, using half-size
                        // origins.
                        spriteBatch.Draw(nameBackground, new Vector2(BacktextRectangle.Right + (ScreenRectangle.Width - BacktextRectangle.Right) / 2, BacktextRectangle.Top + nameBackground.Height / 2), null, Color.White, 0f, new Vector2(nameBackground.Width / 2, nameBackground.Height / 2), 1f, SpriteEffects.None, .5f);
                        Vector2 textSize = spriteFont.MeasureString("Null\nDivide");
                        spriteBatch.DrawString(spriteFont, "Null\nDivide", new Vector2(BacktextRectangle.Right + (ScreenRectangle.Width - BacktextRectangle.Right) / 2, BacktextRectangle.Top + nameBackground.Height / 2), Color.White, 0f, new Vector2(textSize.X / 2, textSize.Y / 2), 1f, SpriteEffects.None, 1f);
                        Texture2D textBackground = handler.ContentManager.Load<Texture2D>("Images/menus/menu_textbg");
                        // Layer depth 0.5 keeps these panels behind text and the cursor, which use
                        // 1 under the front-to-back sort set in MenuHandler.Draw.
                        spriteBatch.Draw(textBackground, new Vector2(ScreenRectangle.Center.X, ScreenRectangle.Center.Y), null, Color.White, 0f, new Vector2(textBackground.Width / 2, textBackground.Height / 2), 1f, SpriteEffects.None, .5f);
                    }
                    DrawHelper(spriteBatch, spriteFont);
                }
                else
                {
                    nextMenu.Draw(spriteBatch, spriteFont);
                }
            }
            /// <summary>
            /// Text and position go into two parallel lists at matching indices. DrawHelper reads
            /// them together.
            /// </summary>
            public void AddText(string text, Vector2 vector2)
            {
                textList.Add(text);
                textVector2List.Add(vector2);
            }
            /// <summary>
            /// Lets each option recompute its label and lock state, for example volume percentages
            /// or "???" for locked missions. It runs every Update and when LoadMenuOption opens
            /// this menu.
            /// </summary>
            public void RefreshOptions()
            {
                foreach (Option option in optionList)
                {
                    option.Update();
                }
            }
            public void AddOption(Option option)
            {
                optionList.Add(option);
                // Keeps numberOfOptions equal to the last index. After adding Play, Medals,
                // Options and Exit, the main menu has 3.
                if (optionList.Count > 1) numberOfOptions++;
            }
            public void RemoveAllOptions()
            {
                // Replaces the list rather than clearing it, and resets the highest index to 0.
                optionList = new List<Option>();
                numberOfOptions = 0;
            }
            /// <summary>
            /// When called as ReturnToTop(this), it resets this menu's selection and then walks up
            /// through previousMenu, clearing each parent's onLowerMenu. The whole chain collapses
            /// back to the root menu.
            /// </summary>
            public void ReturnToTop(Menu menu)
            {
                menu.optionSelected = defaultOption;
                if (previousMenu != null)
                {
                    menu.previousMenu.onLowerMenu = false;
                    menu.previousMenu.ReturnToTop(previousMenu);
                }
            }
            /// <summary>
            /// Inside a submenu, this resets the selection and hands control back to the parent. At
            /// a root menu during a mission (the pause menu), it collapses the chain and asks the
            /// handler to resume the game. At the main menu before a mission, it does nothing.
            /// </summary>
            public virtual void GoToPreviousMenu()
            {
                if (previousMenu != null)
                {
                    optionSelected = defaultOption;
                    previousMenu.onLowerMenu = false;
                }

                else if (handler.gameInProgress)
                {
                    ReturnToTop(this);
                    handler.returnToGame = true;
                }
            }
            protected virtual void DrawHelper(SpriteBatch spriteBatch, SpriteFont spriteFont)
            {
                Vector2 optionTextPosition = Vector2.Zero;
                // DrawOptions returns the selected option's cursor spot, which is used below for
                // the spinning cursor.
                optionTextPosition = DrawOptions(spriteBatch, spriteFont, Vector2.Zero);
                // Titles are drawn centered halfway between the screen's left edge and the option
                // box, on the box's top line.
                if (menuName != "NULL") DrawStringHelper(menuName, spriteBatch, spriteFont, new Vector2(BacktextRectangle.Left / 2, BacktextRectangle.Top), true);
                for (int i = 0; i < textList.Count; i++)
                    spriteBatch.DrawString(spriteFont, textList[i], textVector2List[i],
                            Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
                if (!dontDrawCursor)
                {
                    // The player's sprite is used as the menu cursor and spun by cursorRotation
                    // around its own center.
                    Texture2D cursorTexture = handler.ContentManager.Load<Texture2D>("Images/actors/player");
                    spriteBatch.Draw(cursorTexture, optionTextPosition, null, Color.White, MathHelper.ToRadians(cursorRotation), new Vector2(cursorTexture.Width / 2, cursorTexture.Height / 2), 1, SpriteEffects.None, 1);
                    cursorRotation++;
                }
                // In trial mode a purchase hint appears in the top-left corner, unless the menu
                // sets disableNag.
                if (Guide.IsTrialMode && !disableNag)
                    spriteBatch.DrawString(spriteFont, "X - Purchase Game", new Vector2(ScreenRectangle.Left, ScreenRectangle.Top), Color.White,
                    0, Vector2.Zero, 1, SpriteEffects.None, 1);
            }
            /// <summary>
            /// Divides the box's 200-pixel height evenly among the options. With four options,
            /// sizeShift is 50 and the extra term 50/4 is 12 in integer math, so option i is
            /// centered at Top + halfTextHeight + 50*i + 12. The selected option is drawn yellow,
            /// locked ones grey, and the rest white.
            /// </summary>
            protected Vector2 DrawOptions(SpriteBatch spriteBatch, SpriteFont spriteFont, Vector2 position)
            {

                Vector2 optionTextPosition = Vector2.Zero;
                int sizeShift = BacktextRectangle.Height / optionList.Count;
                for (int i = 0; i < optionList.Count; i++)
                {
                    Vector2 measurements = spriteFont.MeasureString(optionList[i].OptionText);
                    spriteBatch.DrawString(spriteFont, optionList[i].OptionText, new Vector2(ScreenRectangle.Center.X, BacktextRectangle.Top + measurements.Y / 2 + sizeShift * i + sizeShift / optionList.Count),
                        i == optionSelected ? Color.Yellow : optionList[i].locked ? Color.Gray : Color.White, 0, measurements / 2, 1, SpriteEffects.None, 1);
                    // The cursor goes 21 pixels left of the box, level with the selected line.
                    if (i == optionSelected) optionTextPosition = new Vector2(BacktextRectangle.Left - 5 - 16, BacktextRectangle.Top + measurements.Y / 2 + sizeShift * i + sizeShift / optionList.Count);
                    // An option's dialog text is shown only when it is not the "NULL" marker. It
                    // is drawn at the given position offset by (300, 72), and that position is
                    // zero for the base menu.
                    if (optionList[optionSelected].OptionDialogText != "NULL") spriteBatch.DrawString(spriteFont, optionList[optionSelected].OptionDialogText, new Vector2(position.X + 300, position.Y + 72)
                        , Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 1);
                }
                return optionTextPosition;
            }
            /// <summary>
            /// Moves the selection on fresh D-pad or left-stick presses, then handles one of A
            /// (confirm), B (back) or Y (back to the press-start screen, main menu only). It then
            /// clamps the index and, in trial mode, handles X for purchase. Overrides that skip
            /// this base method must store Settings.OldGamePadState themselves.
            /// </summary>
            public virtual void Input(GamePadState gamePadState, GamePadState oldGamePadState)
            {
                if ((gamePadState.IsButtonDown(Buttons.DPadDown) && !oldGamePadState.IsButtonDown(Buttons.DPadDown)) || (gamePadState.IsButtonDown(Buttons.LeftThumbstickDown) && !oldGamePadState.IsButtonDown(Buttons.LeftThumbstickDown))) optionSelected++;
                if ((gamePadState.IsButtonDown(Buttons.DPadUp) && !oldGamePadState.IsButtonDown(Buttons.DPadUp)) || (gamePadState.IsButtonDown(Buttons.LeftThumbstickUp) && !oldGamePadState.IsButtonDown(Buttons.LeftThumbstickUp))) optionSelected--;
                // Y on the main menu clears GameHasBegun, so MenuHandler.Update runs the logo
                // chain again, whose press-start screen picks the controller anew.
                if (gamePadState.IsButtonDown(Buttons.A) && !oldGamePadState.IsButtonDown(Buttons.A)) optionIsSelected = true;
                else if (gamePadState.IsButtonDown(Buttons.B) && !oldGamePadState.IsButtonDown(Buttons.B)) GoToPreviousMenu();
                else if (gamePadState.IsButtonDown(Buttons.Y) && !oldGamePadState.IsButtonDown(Buttons.Y) && Tag == "MainMenu") GameHasBegun = false;
                // Clamps without wrapping. Pressing down on the last option of a three-option menu
                // leaves the index at 2.
                if (optionSelected > numberOfOptions) optionSelected = numberOfOptions;
                if (optionSelected < 0) optionSelected = 0;
                if (Guide.IsTrialMode)
                    if (gamePadState.IsButtonDown(Buttons.X) && !oldGamePadState.IsButtonDown(Buttons.X))
                    {
                        // A message menu is excluded so X on the error message cannot stack
                        // another copy of it.
                        if (Tag != "MessageMenu")
                        {
                            try
                            {
                                Guide.ShowMarketplace(Settings.GlobalPlayerOneIndex);
                            }
                            catch
                            {
                                // If the marketplace cannot be shown, a child message menu opens
                                // with this menu as its parent. Its Back option returns here.
                                nextMenu = new MessageMenu(handler, this, "Please sign into a\nproper profile\nto purchase!", new Vector2(ScreenRectangle.Center.X, ScreenRectangle.Center.Y));
                                onLowerMenu = true;
                            }
                        }
                    }
                // Saves this frame's pad state so the next frame only reacts to buttons newly
                // pressed.
                Settings.OldGamePadState = gamePadState;
            }
            /// <summary>
            /// Plays feedback sounds for the same button edges Input will act on. Because Update
            /// calls it before Input, it still compares against the previous frame's state.
            /// </summary>
            private void InputAudio(GamePadState gamePadState, GamePadState oldGamePadState)
            {
                if (!disableUpDownSounds)
                {
                    if (upDownMenu)
                    {
                        // Down plays "menuup" and up plays "menudown". These sound names are used
                        // as they stand.
                        if ((gamePadState.IsButtonDown(Buttons.DPadDown) && !oldGamePadState.IsButtonDown(Buttons.DPadDown)) || (gamePadState.IsButtonDown(Buttons.LeftThumbstickDown) && !oldGamePadState.IsButtonDown(Buttons.LeftThumbstickDown))) AudioHandler.PlaySoundEffect("menuup");
                        if ((gamePadState.IsButtonDown(Buttons.DPadUp) && !oldGamePadState.IsButtonDown(Buttons.DPadUp)) || (gamePadState.IsButtonDown(Buttons.LeftThumbstickUp) && !oldGamePadState.IsButtonDown(Buttons.LeftThumbstickUp))) AudioHandler.PlaySoundEffect("menudown");
                    }
                    else
                    {
                        if ((gamePadState.IsButtonDown(Buttons.DPadLeft) && !oldGamePadState.IsButtonDown(Buttons.DPadLeft)) || (gamePadState.IsButtonDown(Buttons.LeftThumbstickLeft) && !oldGamePadState.IsButtonDown(Buttons.LeftThumbstickLeft))) AudioHandler.PlaySoundEffect("menuup");
                        if ((gamePadState.IsButtonDown(Buttons.DPadRight) && !oldGamePadState.IsButtonDown(Buttons.DPadRight)) || (gamePadState.IsButtonDown(Buttons.LeftThumbstickRight) && !oldGamePadState.IsButtonDown(Buttons.LeftThumbstickRight))) AudioHandler.PlaySoundEffect("menudown");
                    }
                }
                if (gamePadState.IsButtonDown(Buttons.A) && !oldGamePadState.IsButtonDown(Buttons.A)) AudioHandler.PlaySoundEffect("menuselect");
                if (gamePadState.IsButtonDown(Buttons.B) && !oldGamePadState.IsButtonDown(Buttons.B)) AudioHandler.PlaySoundEffect("menuback");
            }
        }
        /// <summary>
        /// Shows one medal per page, turned with left and right. Its only option is Back, so A and
        /// B both leave.
        /// </summary>
        private class MedalStatisticsMenu : Menu
        {
            int page;
            public MedalStatisticsMenu(MenuHandler handler)
                : base(handler)
            {
                // Pages turn sideways, so move sounds follow left/right.
                upDownMenu = false;
            }

            protected override void DrawHelper(SpriteBatch spriteBatch, SpriteFont spriteFont)
            {
                Vector2 textMeasure = spriteFont.MeasureString("Left:\nPrevious Medal\nRight:\nNext Medal");
                DrawStringHelper("Left:\nPrevious Medal\nRight:\nNext Medal", spriteBatch, spriteFont, new Vector2(BacktextRectangle.Right + textMeasure.X / 2 + 5, BacktextRectangle.Bottom - textMeasure.Y + 5), true);
                textMeasure = spriteFont.MeasureString("Back");
                spriteBatch.DrawString(spriteFont, "Back", new Vector2(ScreenRectangle.Center.X, 200.5f), Color.Yellow, 0f, textMeasure / 2, 1, SpriteEffects.None, 1f);

                // Only the entry whose index equals page is drawn. Name and description come
                // first, then its lock status, then its image or the shared locked image, each
                // placed below the last by the measured text height.
                for (int i = 0; i < ((ProjectExplore)handler.Game).medalHandler.medalList.Count; i++)
                {
                    if (page == i)
                    {
                        Vector2 position = new Vector2(BacktextRectangle.Center.X, BacktextRectangle.Top + 5);
                        position.Y += DrawStringHelper(((ProjectExplore)handler.Game).medalHandler.medalList[i].name + "\n" + ((ProjectExplore)handler.Game).medalHandler.medalList[i].description, spriteBatch, spriteFont, position, true).Y * 1.5f;
                        position.Y += DrawStringHelper(((ProjectExplore)handler.Game).medalHandler.medalList[i].Unlocked ? "-Unlocked-" : "-Locked-", spriteBatch, spriteFont, position, true).Y * 2;

                        spriteBatch.Draw(((ProjectExplore)handler.Game).medalHandler.medalList[i].Unlocked ? ((ProjectExplore)handler.Game).medalHandler.medalList[i].image : handler.Game.Content.Load<Texture2D>("Images/medals/locked"),
                            position, null, Color.White, 0f, new Vector2(16, 16), 1, SpriteEffects.None, 1);
                    }
                }

                // The place and size are given in 1280×720 terms, so both are divided by the
                // batch's scale of 3.
                spriteBatch.DrawString(spriteFont, "Left / Right on Left Stick / Dpad - Turn Page", new Vector2(600, ProjectExplore.ScreenHeight - 66) / 3, Color.Black, 0f, Vector2.Zero, 1f / 3, SpriteEffects.None, 1f);
            }
            public override void Input(GamePadState gamePadState, GamePadState oldGamePadState)
            {
                if ((gamePadState.IsButtonDown(Buttons.DPadLeft) && !oldGamePadState.IsButtonDown(Buttons.DPadLeft)) || (gamePadState.IsButtonDown(Buttons.LeftThumbstickLeft) && !oldGamePadState.IsButtonDown(Buttons.LeftThumbstickLeft)))
                    page--;
                if ((gamePadState.IsButtonDown(Buttons.DPadRight) && !oldGamePadState.IsButtonDown(Buttons.DPadRight)) || (gamePadState.IsButtonDown(Buttons.LeftThumbstickRight) && !oldGamePadState.IsButtonDown(Buttons.LeftThumbstickRight)))
                    page++;
                // Keeps page within the medal list. With 12 medals, pressing right on page 11
                // stays at 11. With an empty list, the first check gives -1 and the next check
                // raises it to 0.
                if (!(page < ((ProjectExplore)handler.Game).medalHandler.medalList.Count)) page = ((ProjectExplore)handler.Game).medalHandler.medalList.Count - 1;
                if (page < 0) page = 0;
                // The base call handles B, A and the trial key, and stores the pad state for edge
                // detection.
                base.Input(gamePadState, oldGamePadState);
            }
            /// <summary>
            /// Resets to the first medal so the page starts over next time.
            /// </summary>
            public override void GoToPreviousMenu()
            {
                page = 0;
                base.GoToPreviousMenu();
            }
        }
        /// <summary>
        /// A fixed credits page with only a Back option. Move sounds are off because there is
        /// nothing to move between.
        /// </summary>
        private class CreditMenu : Menu
        {

            public CreditMenu(MenuHandler handler)
                : base(handler)
            {
                disableUpDownSounds = true;
            }

            public override void GoToPreviousMenu()
            {
                base.GoToPreviousMenu();
            }
            protected override void DrawHelper(SpriteBatch spriteBatch, SpriteFont spriteFont)
            {
                Vector2 textMeasure = spriteFont.MeasureString("Back");
                spriteBatch.DrawString(spriteFont, "Back", new Vector2(ScreenRectangle.Center.X, 200.5f), Color.Yellow, 0f, textMeasure / 2, 1, SpriteEffects.None, 1f);
                List<string> textList = new List<string>();
                textList.Add("Credits\nEverything:\nJordan Fielder");
                textList.Add("\nQA: Ana, Ben,\nCal, Dana");
                Vector2 position = Vector2.Zero;
                // Each block starts below the previous one by its measured height. That works for
                // the two blocks here because position holds the first block's size when i is 1.
                for (int i = 0; i < textList.Count; i++)
                    position = DrawStringHelper(textList[i], spriteBatch, spriteFont, new Vector2(BacktextRectangle.Center.X, BacktextRectangle.Top + 5 + position.Y * i), true);
            }

        }
        /// <summary>
        /// Shows a message with a single Back option, so A or B returns to lastMenu. The purchase
        /// nag is hidden and the tag blocks re-opening it.
        /// </summary>
        private class MessageMenu : Menu
        {
            string text;
            Vector2 position;
            public MessageMenu(MenuHandler handler, Menu lastMenu, string text, Vector2 position)
                : base(handler)
            {
                disableNag = true;
                previousMenu = lastMenu;
                this.text = text;
                this.position = position;
                disableUpDownSounds = true;
                Tag = "MessageMenu";
                AddOption(new BackOption(this));
            }
            protected override void DrawHelper(SpriteBatch spriteBatch, SpriteFont spriteFont)
            {
                DrawStringHelper(text, spriteBatch, spriteFont, position, false);
                Vector2 textMeasure = spriteFont.MeasureString("Back");
                spriteBatch.DrawString(spriteFont, "Back", new Vector2(ScreenRectangle.Center.X, 200.5f), Color.Yellow, 0f, textMeasure / 2, 1, SpriteEffects.None, 1f);

            }
        }
        /// <summary>
        /// Lets the player tune the saved title-safe ratio while the level view is visible behind
        /// the menu. Changes apply live, A keeps them, B restores the value captured on entry, and
        /// X calls the save handler's reset.
        /// </summary>
        private class ScreenSizeMenu : Menu
        {
            bool hasControl;
            float oldTitleSafeRatio;

            public ScreenSizeMenu(Menu previousMenu, MenuHandler handler)
                : base(handler)
            {
                dontDrawCursor = true;
                dontDrawTextBG = true;
                disableNag = true;
                disableUpDownSounds = true;
            }

            /// <summary>
            /// Forces the level handler visible every frame so the resized picture can be seen. The
            /// starting ratio is captured once, on the first frame after the save data has loaded.
            /// </summary>
            public override void Update(GameTime gameTime)
            {
                ((ProjectExplore)handler.Game).levelHandler.Visible = true;
                if (!hasControl && SaveHandler.Loaded)
                {
                    oldTitleSafeRatio = SaveHandler.GameSaveData.titleSafeRatio;
                    handler.changingDisplay = true;
                    hasControl = true;
                }
                base.Update(gameTime);
            }

            /// <summary>
            /// Replaces the base input completely, so it saves Settings.OldGamePadState itself at
            /// the end. Only the thumbstick changes the size here, not the D-pad.
            /// </summary>
            public override void Input(GamePadState gamePadState, GamePadState oldGamePadState)
            {
                bool releaseControl = false;
                if (gamePadState.IsButtonDown(Buttons.LeftThumbstickDown) && !oldGamePadState.IsButtonDown(Buttons.LeftThumbstickDown))
                {
                    // Each step is 0.01, and a step is allowed only from 0.8 or more. From 0.80
                    // one press gives 0.79, and further presses do nothing. The upper check
                    // likewise stops near 1.21.
                    if (SaveHandler.GameSaveData.titleSafeRatio >= 0.8f)
                        SaveHandler.GameSaveData.titleSafeRatio -= 0.01f;
                }
                if (gamePadState.IsButtonDown(Buttons.LeftThumbstickUp) && !oldGamePadState.IsButtonDown(Buttons.LeftThumbstickUp))
                {
                    if (SaveHandler.GameSaveData.titleSafeRatio <= 1.2f)
                        SaveHandler.GameSaveData.titleSafeRatio += 0.01f;
                }
                // X, A and B are exclusive in one frame. X resets without leaving, while A and B
                // both leave, with B first restoring the captured ratio.
                if (gamePadState.IsButtonDown(Buttons.X) && !oldGamePadState.IsButtonDown(Buttons.X))
                {
                    ((ProjectExplore)handler.Game).saveHandler.ResetScreenDisplay();
                }
                else if (gamePadState.IsButtonDown(Buttons.A) && !oldGamePadState.IsButtonDown(Buttons.A))
                {
                    releaseControl = true;
                }
                else if (gamePadState.IsButtonDown(Buttons.B) && !oldGamePadState.IsButtonDown(Buttons.B))
                {
                    SaveHandler.GameSaveData.titleSafeRatio = oldTitleSafeRatio;
                    releaseControl = true;
                }
                // Dropping control clears the handler flag that shows the border guides and lets
                // the next visit capture a fresh starting ratio.
                if (releaseControl == true)
                {
                    hasControl = false;
                    handler.changingDisplay = false;
                    GoToPreviousMenu();
                }
                Settings.OldGamePadState = gamePadState;
            }
            /// <summary>
            /// Hides the level view again, undoing the visibility Update forced on.
            /// </summary>
            public override void GoToPreviousMenu()
            {
                base.GoToPreviousMenu();
                ((ProjectExplore)handler.Game).levelHandler.Visible = false;
            }

            /// <summary>
            /// The eight red border pieces are drawn only while control is held. The instruction
            /// text is always drawn, centered on the screen.
            /// </summary>
            protected override void DrawHelper(SpriteBatch spriteBatch, SpriteFont spriteFont)
            {
                if (handler.changingDisplay)
                {
                    spriteBatch.Draw(handler.Game.Content.Load<Texture2D>("Images/etc/borderupdown"),
                        new Vector2(0, 0), null, Color.Red, 0f, Vector2.Zero, 1, SpriteEffects.None, 1);
                    spriteBatch.Draw(handler.Game.Content.Load<Texture2D>("Images/etc/borderleftright"),
                        new Vector2(0, 0), null, Color.Red, 0f, Vector2.Zero, 1, SpriteEffects.None, 1);
                    spriteBatch.Draw(handler.Game.Content.Load<Texture2D>("Images/etc/borderupdown"),
                       new Vector2(407, 0), null, Color.Red, 0f, Vector2.Zero, 1, SpriteEffects.None, 1);
                    spriteBatch.Draw(handler.Game.Content.Load<Texture2D>("Images/etc/borderleftright"),
                        new Vector2(ScreenRectangle.Width - 100, 0), null, Color.Red, 0f, Vector2.Zero, 1, SpriteEffects.None, 1);

                    spriteBatch.Draw(handler.Game.Content.Load<Texture2D>("Images/etc/borderupdown"),
                       new Vector2(0, ScreenRectangle.Height - 100), null, Color.Red, 0f, Vector2.Zero, 1, SpriteEffects.None, 1);
                    spriteBatch.Draw(handler.Game.Content.Load<Texture2D>("Images/etc/borderleftright"),
                        new Vector2(0, ScreenRectangle.Height - 20), null, Color.Red, 0f, Vector2.Zero, 1, SpriteEffects.None, 1);
                    spriteBatch.Draw(handler.Game.Content.Load<Texture2D>("Images/etc/borderupdown"),
                       new Vector2(407, ScreenRectangle.Height - 100), null, Color.Red, 0f, Vector2.Zero, 1, SpriteEffects.None, 1);
                    spriteBatch.Draw(handler.Game.Content.Load<Texture2D>("Images/etc/borderleftright"),
                        new Vector2(ScreenRectangle.Width - 100, ScreenRectangle.Height - 20), null, Color.Red, 0f, Vector2.Zero, 1, SpriteEffects.None, 1);
                }
                DrawStringHelper ("X - Reset Screen\nA - Confirm Change\nB - Ignore Change\nLeft Stick Up/Down - Increase/Decrease Screen Size", spriteBatch, spriteFont, new Vector2(ScreenRectangle.Center.X, ScreenRectangle.Center.Y), false);

            }
        }
        /// <summary>
        /// Mission detail page. It draws the base options (Begin Mission, Back) without a cursor,
        /// plus this level's completion, upgrade and artifact counts from the save data.
        /// </summary>
        private class LevelMenu : Menu
        {
            int level;
            public LevelMenu(MenuHandler handler, int level)
                : base(handler)
            {
                this.level = level;
                dontDrawCursor = true;
            }

            protected override void DrawHelper(SpriteBatch spriteBatch, SpriteFont spriteFont)
            {
                base.DrawHelper(spriteBatch, spriteFont);
                Vector2 textMeasure = spriteFont.MeasureString("Player Two:\nPress Start\nDuring Mission\nTo Drop In/Out");
                DrawStringHelper("Player Two:\nPress Start\nDuring Mission\nTo Drop In/Out", spriteBatch, spriteFont, new Vector2(BacktextRectangle.Right + textMeasure.X / 2 + 5, BacktextRectangle.Bottom - textMeasure.Y + 5), true);
                DrawStringHelper("Mission " + level, spriteBatch, spriteFont, new Vector2(BacktextRectangle.Left / 2, BacktextRectangle.Top), false);
                DrawStringHelper(LevelComplete() ? "Status: Complete" : "Status: Incomplete", spriteBatch, spriteFont, new Vector2(BacktextRectangle.Left / 2, BacktextRectangle.Top + 50), false);
                DrawStringHelper(HealthUpObtained() ? "Health-Up: 1/1" : "Health-Up: 0/1", spriteBatch, spriteFont, new Vector2(BacktextRectangle.Left / 2, BacktextRectangle.Top + 100), false);
                DrawStringHelper(BoostUpObtained() ? "Boost-Up: 1/1" : "Boost-Up: 0/1", spriteBatch, spriteFont, new Vector2(BacktextRectangle.Left / 2, BacktextRectangle.Top + 150), false);
                DrawStringHelper("Artifacts: " + GetAmountOfArtifacts() + "/3", spriteBatch, spriteFont, new Vector2(BacktextRectangle.Left / 2, BacktextRectangle.Top + 200), false);
            }

            /// <summary>
            /// Counts entries equal to "Level" followed by this menu's number. For level 3, each
            /// "Level3" string counts once.
            /// </summary>
            private int GetAmount(List<string> stringList)
            {
                int amount = 0;
                for (int i = 0; i < stringList.Count; i++)
                {
                    if (stringList[i] == "Level" + level) amount++;
                }
                return amount;
            }

            /// <summary>
            /// Adds the matches from all three artifact lists and shows the total out of 3.
            /// </summary>
            private int GetAmountOfArtifacts()
            {
                int amount = 0;
                amount += GetAmount(SaveHandler.GameSaveData.persistentUpgrades.artifactOneList);
                amount += GetAmount(SaveHandler.GameSaveData.persistentUpgrades.artifactTwoList);
                amount += GetAmount(SaveHandler.GameSaveData.persistentUpgrades.artifactThreeList);
                return amount;
            }

            /// <summary>
            /// True only for exactly one match, so the 1/1 label needs a single matching entry. The
            /// next two checks work the same way.
            /// </summary>
            private bool HealthUpObtained()
            {
                if (GetAmount(SaveHandler.GameSaveData.persistentUpgrades.healthUpgradeList) == 1) return true;
                else return false;
            }
            private bool BoostUpObtained()
            {
                if (GetAmount(SaveHandler.GameSaveData.persistentUpgrades.boostUpgradeList) == 1) return true;
                else return false;
            }
            private bool LevelComplete()
            {
                if (GetAmount(SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList) == 1) return true;
                else return false;
            }
        }
        /// <summary>
        /// Shows a full-screen image for the given timer and then opens nextMenu. Input and sounds
        /// are off during that time.
        /// </summary>
        private class ImageMenu : Menu
        {

            Texture2D image;
            Timer imageShowTimer;
            public ImageMenu(MenuHandler handler, Texture2D image, float timer)
                : base(handler)
            {
                dontDrawTextBG = true;
                disableNag = true;
                disableSounds = true;
                imageShowTimer = new Timer(timer);
                this.image = image;
            }

            public override void Update(GameTime gameTime)
            {
                // When the timer reports it has run out, control passes to nextMenu. The base
                // Update then forwards to it in this same call.
                if (imageShowTimer.UpdateTimerAndCheck(gameTime)) onLowerMenu = true;
                base.Update(gameTime);
            }
            protected override void DrawHelper(SpriteBatch spriteBatch, SpriteFont spriteFont)
            {
                spriteBatch.Draw(image, Vector2.Zero, null, Color.White, 0f, Vector2.Zero, 1, SpriteEffects.None, 1);
            }
            /// <summary>
            /// Left empty so no button skips the image or changes the stored pad state.
            /// </summary>
            public override void Input(GamePadState gamePadState, GamePadState oldGamePadState)
            {

            }
        }
        /// <summary>
        /// Title screen that flashes between two images and waits for any of the four pads to press
        /// A or Start. The pad that presses becomes player one, and the main menu starts only after
        /// the save data has loaded.
        /// </summary>
        private class PressStartMenu : Menu
        {

            Texture2D image;
            Texture2D image2;
            Timer timer;
            bool alternate;
            bool startGame;
            public PressStartMenu(MenuHandler handler, Texture2D image, Texture2D image2)
                : base(handler)
            {
                dontDrawTextBG = true;
                disableNag = true;
                disableSounds = true;
                this.image = image;
                this.image2 = image2;
                timer = new Timer(0.5);
            }

            public override void Update(GameTime gameTime)
            {
                base.Update(gameTime);
                // The start is delayed until the save is loaded. Setting GameHasBegun makes
                // MenuHandler.Update switch to the main menu on the next frame.
                if (startGame == true && SaveHandler.Loaded)
                {
                    startGame = false;
                    GameHasBegun = true;
                }
                // Swaps the two title images each time the 0.5 timer fires, which makes the screen
                // blink.
                if (timer.UpdateTimerAndCheck(gameTime)) alternate = !alternate;
            }
            protected override void DrawHelper(SpriteBatch spriteBatch, SpriteFont spriteFont)
            {
                spriteBatch.Draw(alternate ? image2 : image, Vector2.Zero, null, Color.White, 0f, Vector2.Zero, 1, SpriteEffects.None, 1);
            }
            /// <summary>
            /// Reads pads directly instead of through Settings.GlobalPlayerOneIndex, because that
            /// index is being chosen here. Once startGame is set, later presses are ignored.
            /// </summary>
            public override void Input(GamePadState gamePadState, GamePadState oldGamePadState)
            {
                if (!startGame)
                {
                    // The checks run in pad order, so if several pads press in the same frame, the
                    // last one checked becomes player one.
                    if (GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.A) || GamePad.GetState(PlayerIndex.One).IsButtonDown(Buttons.Start))
                    {
                        Settings.GlobalPlayerOneIndex = PlayerIndex.One;
                        // Storing the chosen pad's current state means the held A is not seen as a
                        // new press by the main menu.
                        Settings.OldGamePadState = GamePad.GetState(PlayerIndex.One, GamePadDeadZone.Circular);
                        startGame = true;
                    }
                    if (GamePad.GetState(PlayerIndex.Two).IsButtonDown(Buttons.A) || GamePad.GetState(PlayerIndex.Two).IsButtonDown(Buttons.Start))
                    {
                        Settings.GlobalPlayerOneIndex = PlayerIndex.Two;
                        Settings.OldGamePadState = GamePad.GetState(PlayerIndex.Two, GamePadDeadZone.Circular);
                        startGame = true;
                    }
                    if (GamePad.GetState(PlayerIndex.Three).IsButtonDown(Buttons.A) || GamePad.GetState(PlayerIndex.Three).IsButtonDown(Buttons.Start))
                    {
                        Settings.GlobalPlayerOneIndex = PlayerIndex.Three;
                        Settings.OldGamePadState = GamePad.GetState(PlayerIndex.Three, GamePadDeadZone.Circular);
                        startGame = true;
                    }
                    if (GamePad.GetState(PlayerIndex.Four).IsButtonDown(Buttons.A) || GamePad.GetState(PlayerIndex.Four).IsButtonDown(Buttons.Start))
                    {
                        Settings.GlobalPlayerOneIndex = PlayerIndex.Four;
                        Settings.OldGamePadState = GamePad.GetState(PlayerIndex.Four, GamePadDeadZone.Circular);
                        startGame = true;
                    }
                    // Asks for a storage device only when a start was requested and no save is
                    // loaded. Update then waits for SaveHandler.Loaded.
                    if (startGame && !SaveHandler.Loaded) SaveHandler.SaveDevice.PromptForDevice();
                }
            }
        }

        /// <summary>
        /// Base for menu entries. Each holds its label, an optional dialog text, the menu it
        /// belongs to, and a locked flag that stops Menu.Update from calling DoSomething.
        /// </summary>
        private abstract class Option
        {
            public string OptionText;
            /// <summary>
            /// "NULL" here means no dialog text, matching the check in DrawOptions.
            /// </summary>
            public string OptionDialogText;
            protected Menu CurrentMenu;
            public bool locked;
            protected bool skip;
            /// <summary>
            /// Runs when the entry is confirmed with A. It is called only when the entry is
            /// unlocked.
            /// </summary>
            public abstract void DoSomething();
            public Option(string optionText, Menu currentMenu)
                : this(optionText, currentMenu, "NULL")
            {

            }
            public Option(string optionText, Menu currentMenu, string optionDialogText)
                : this(optionText, currentMenu, optionDialogText, false)
            {

            }
            public Option(string optionText, Menu currentMenu, string optionDialogText, bool locked)
            {
                OptionText = optionText;
                OptionDialogText = optionDialogText;
                CurrentMenu = currentMenu;
                this.locked = locked;
            }
            /// <summary>
            /// Called every frame through Menu.RefreshOptions. Labels that change override it.
            /// </summary>
            public virtual void Update()
            {

            }
        }
        /// <summary>
        /// An entry that starts locked, shows "???" while locked, and shows its real label once
        /// UnlockCondition passes. The check runs every frame through Update.
        /// </summary>
        private abstract class LockedOption : Option
        {
            private string originalText;
            public abstract bool UnlockCondition();
            public LockedOption(string optionText, Menu currentMenu)
                : base(optionText, currentMenu, "NULL", true)
            {
                locked = true;
                originalText = optionText;
            }
            public override void Update()
            {
                base.Update();
                CheckStatus();
            }
            /// <summary>
            /// Unlocking is one-way. Nothing here sets locked back to true, so an unlocked entry
            /// stays open for the life of this object.
            /// </summary>
            protected void checkLock()
            {
                if (locked)
                    if (UnlockCondition()) locked = false;
            }
            protected void ChangeDialogText()
            {
                if (locked)
                {
                    OptionText = "???";
                }
                else OptionText = originalText;
            }
            protected void CheckStatus()
            {
                checkLock();
                ChangeDialogText();
            }
        }
        /// <summary>
        /// Opens menuToLoad as a child of the menu holding this entry.
        /// </summary>
        private class LoadMenuOption : Option
        {
            protected Menu menuToLoad;
            public LoadMenuOption(string optionText, Menu currentMenu, string optionDialogText, Menu menuToLoad)
                : base(optionText, currentMenu, optionDialogText)
            {
                this.menuToLoad = menuToLoad;

            }
            /// <summary>
            /// Control moves down at once. The child's labels are refreshed so locked names are
            /// right on its first draw, and its previousMenu is pointed here so Back returns to
            /// this menu.
            /// </summary>
            public override void DoSomething()
            {
                CurrentMenu.onLowerMenu = true;
                CurrentMenu.nextMenu = menuToLoad;
                CurrentMenu.nextMenu.RefreshOptions();
                CurrentMenu.nextMenu.previousMenu = CurrentMenu;
            }

        }
        /// <summary>
        /// Opens a child menu like LoadMenuOption, but only after enough levels are complete.
        /// </summary>
        private class LockedLoadMenuOption : LockedOption
        {
            protected Menu menuToLoad;
            int level;
            public LockedLoadMenuOption(string optionText, Menu currentMenu, string optionDialogText, Menu menuToLoad, int level)
                : base(optionText, currentMenu)
            {
                this.level = level;
                this.menuToLoad = menuToLoad;
                // Called here as well as in Update so the label is correct before the first frame.
                CheckStatus();
            }
            public override void DoSomething()
            {
                CurrentMenu.onLowerMenu = true;
                CurrentMenu.nextMenu = menuToLoad;
                CurrentMenu.nextMenu.RefreshOptions();
                CurrentMenu.nextMenu.previousMenu = CurrentMenu;
            }
            /// <summary>
            /// Unlocks when the number of completed-level entries reaches this entry's level.
            /// Mission 3 needs at least three entries, while level 0 is open from the start.
            /// </summary>
            public override bool UnlockCondition()
            {
                if (SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList.Count >= level) return true;
                else return false;
            }

        }
        /// <summary>
        /// Starts a level through the handler flags. Intro (0) and Outro (5) sit directly in the
        /// mission list, while missions 1 to 4 sit inside their LevelMenu.
        /// </summary>
        private class LoadLevelOption : LockedOption
        {
            private int LevelToLoad;
            public LoadLevelOption(string optionText, Menu currentMenu, int levelToLoad)
                : base(optionText, currentMenu)
            {
                LevelToLoad = levelToLoad;
                CheckStatus();
            }
            public override bool UnlockCondition()
            {
                if (SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList.Count >= LevelToLoad) return true;
                else return false;
            }
            /// <summary>
            /// Sets up the load request, marks a mission as running, and hides the menu.
            /// MenuHandler.Update acts on the request on the next frame.
            /// </summary>
            public override void DoSomething()
            {
                // After the intro, the mission list will next start with Mission 1 selected
                // instead of Intro.
                if (LevelToLoad == 0) CurrentMenu.defaultOption = 1;
                CurrentMenu.handler.LevelToLoad = LevelToLoad;
                CurrentMenu.handler.LoadLevel = true;
                CurrentMenu.handler.gameInProgress = true;
                CurrentMenu.handler.Visible = false;
                // For missions 1 to 4, the level page closes so the mission list is showing when
                // play returns. Intro and outro stay on the mission list with its selection reset.
                if (LevelToLoad != 0 && LevelToLoad != 5) CurrentMenu.GoToPreviousMenu();
                else CurrentMenu.optionSelected = CurrentMenu.defaultOption;
            }
        }
        /// <summary>
        /// Calls GoToPreviousMenu, the same action as B. At the pause menu root, that resumes the
        /// game.
        /// </summary>
        private class BackOption : Option
        {
            public BackOption(Menu currentMenu)
                : this(currentMenu, "Back", "NULL")
            {

            }
            public BackOption(Menu currentMenu, string optionName, string optionDialog)
                : base(optionName, currentMenu, optionDialog)
            {

            }
            public override void DoSomething()
            {
                CurrentMenu.GoToPreviousMenu();
            }

        }
        private class ReturnToGameOption : Option
        {
            public ReturnToGameOption(Menu currentMenu)
                : base("Return", currentMenu, "NULL")
            {

            }
            /// <summary>
            /// Resumes the mission and collapses the pause menu's open submenus.
            /// </summary>
            public override void DoSomething()
            {
                CurrentMenu.handler.returnToGame = true;
                CurrentMenu.ReturnToTop(CurrentMenu);
            }
        }
        private class ReturnToDashboardOption : Option
        {
            public ReturnToDashboardOption(Menu currentMenu)
                : base("Exit Game", currentMenu, "NULL")
            {

            }
            /// <summary>
            /// Ends the game through Game.Exit.
            /// </summary>
            public override void DoSomething()
            {
                CurrentMenu.handler.Game.Exit();
            }
        }
        private class ReturnToMainMenuOption : Option
        {
            public ReturnToMainMenuOption(Menu currentMenu)
                : base("Return to\nMain Menu", currentMenu, "NULL")
            {

            }
            /// <summary>
            /// Collapses the open menus and resets the main menu, then leaves the level through the
            /// level handler.
            /// </summary>
            public override void DoSomething()
            {
                CurrentMenu.ReturnToTop(CurrentMenu);
                CurrentMenu.handler.ResetMainMenu();
                ((ProjectExplore)CurrentMenu.handler.Game).levelHandler.ExitToMenu();
            }
        }
        private class ReturnToLevelMenuOption : Option
        {
            public ReturnToLevelMenuOption(Menu currentMenu)
                : base("Return to\nMission Menu", currentMenu, "NULL")
            {

            }
            /// <summary>
            /// Collapses the open menus and leaves the level without resetting the main menu.
            /// </summary>
            public override void DoSomething()
            {
                CurrentMenu.ReturnToTop(CurrentMenu);
                ((ProjectExplore)CurrentMenu.handler.Game).levelHandler.ExitToMenu();
            }
        }
        /// <summary>
        /// Label and action for the sound effect volume. The label is rebuilt from the saved volume
        /// every frame.
        /// </summary>
        private class ToggleSoundEffectsOption : Option
        {
            public ToggleSoundEffectsOption(Menu currentMenu)
                : base("Sound FX:", currentMenu, "NULL")
            {
                ChangeDialogText();
            }
            /// <summary>
            /// Steps the volume down by a quarter and wraps to full below zero: 1.0, 0.75, 0.5,
            /// 0.25, 0, then 1.0 again.
            /// </summary>
            public override void DoSomething()
            {
                float newVolume = SaveHandler.GameSaveData.SoundEffectVolume - .25f;
                if (newVolume < 0) newVolume = 1.0f;
                AudioHandler.ChangeSoundEffectVolume(newVolume);
                ChangeDialogText();
            }
            public override void Update()
            {
                ChangeDialogText();
                base.Update();
            }
            public void ChangeDialogText()
            {
                // Prints the saved volume as a percentage, for example 0.75 becomes "Sound FX:
                // 75%".
                OptionText = "Sound FX: " + (SaveHandler.GameSaveData.SoundEffectVolume * 100) + ("%");
            }
        }
        private class ToggleMusicOption : Option
        {
            public ToggleMusicOption(Menu currentMenu)
                : base("Music:", currentMenu, "NULL")
            {
                ChangeDialogText();
            }
            /// <summary>
            /// Steps music volume by the same cycle as the sound effects: 1.0, 0.75, 0.5, 0.25, 0,
            /// then 1.0.
            /// </summary>
            public override void DoSomething()
            {
                float newVolume = SaveHandler.GameSaveData.MusicVolume - .25f;
                if (newVolume < 0) newVolume = 1.0f;
                AudioHandler.ChangeMusicVolume(newVolume);
                ChangeDialogText();
            }
            public override void Update()
            {
                ChangeDialogText();
                base.Update();
            }
            public void ChangeDialogText()
            {
                OptionText = "Music: " + (SaveHandler.GameSaveData.MusicVolume * 100) + ("%");
            }
        }
        /// <summary>
        /// Wipes all save data and rebuilds the menus and medals from the empty save. It sits
        /// behind a confirmation menu whose default selection is Back.
        /// </summary>
        private class DeleteDataOption : Option
        {
            public DeleteDataOption(Menu currentMenu)
                : base("Delete All Data", currentMenu, "NULL")
            {

            }
            /// <summary>
            /// A running mission is left first. Either way, the main menu is reset before the data
            /// changes.
            /// </summary>
            public override void DoSomething()
            {
                if (CurrentMenu.handler.gameInProgress == true)
                {
                    ((ProjectExplore)CurrentMenu.handler.Game).levelHandler.ExitToMenu();
                    CurrentMenu.handler.ResetMainMenu();
                }
                else CurrentMenu.handler.ResetMainMenu();
                // A fresh save replaces the old one. Its volumes are applied and then written out.
                SaveHandler.GameSaveData = new SaveHandler.saveData();
                AudioHandler.SetVolume();
                SaveHandler.Save();
                // Rebuilding makes locks, the mission list's default selection and the medal list
                // reflect the empty save. The existing logo menu is kept, because BuildMenu
                // creates it only while no save is loaded.
                CurrentMenu.handler.BuildMenu();
                ((ProjectExplore)CurrentMenu.handler.Game).medalHandler.BuildMedals();

            }
        }

        /// <summary>
        /// Four copies of one image stacked vertically that scroll upward and wrap, so the
        /// background never shows a gap.
        /// </summary>
        private class ParallaxBackground
        {

            Vector2 position1;
            Vector2 position2;
            Vector2 position3;
            Vector2 position4;
            Texture2D image;

            /// <summary>
            /// Copies start one image height apart, filling four heights below the start point.
            /// </summary>
            public ParallaxBackground(Vector2 position, Texture2D image)
            {
                this.image = image;
                position1 = position;
                position2 = new Vector2(position1.X, position1.Y + image.Height);
                position3 = new Vector2(position1.X, position1.Y + image.Height * 2);
                position4 = new Vector2(position1.X, position1.Y + image.Height * 3);
            }

            /// <summary>
            /// Moves one pixel per Update regardless of elapsed time. Any copy that has gone fully
            /// above the top moves to just below the copy ahead of it in the cycle. With a height
            /// of 100, the first copy reaches -101 on update 101 and is placed at 299, directly
            /// under the fourth copy at 199.
            /// </summary>
            public void Update(GameTime gameTime)
            {
                position1.Y--;
                position2.Y--;
                position3.Y--;
                position4.Y--;
                if (position1.Y < -image.Height) position1.Y = position4.Y + image.Height;
                if (position2.Y < -image.Height) position2.Y = position1.Y + image.Height;
                if (position3.Y < -image.Height) position3.Y = position2.Y + image.Height;
                if (position4.Y < -image.Height) position4.Y = position3.Y + image.Height;

            }

            public void Draw(SpriteBatch spriteBatch)
            {
                spriteBatch.Draw(image, position1, Color.White);
                spriteBatch.Draw(image, position2, Color.White);
                spriteBatch.Draw(image, position3, Color.White);
                spriteBatch.Draw(image, position4, Color.White);

            }

        }
        /// <summary>
        /// The captured game frame, drawn at one third scale behind pause menus and while handing
        /// back to the game.
        /// </summary>
        public static Texture2D gameScreen;
        private Menu mainMenu;
        private Menu pauseMenu;
        private Menu logoMenu;
        /// <summary>
        /// The game's content manager. Repeated loads of the same asset name return the already
        /// loaded asset.
        /// </summary>
        private ContentManager ContentManager { get { return Game.Content; } }

        private SpriteBatch spriteBatch;
        private SpriteFont spriteFont;
        private SpriteFont bigSpriteFont;
        private RenderTarget2D menuScreen;
        /// <summary>
        /// Static, so the menu classes can switch between the logo chain and the main menu
        /// directly.
        /// </summary>
        private static bool gameHasBegun;

        public static bool GameHasBegun
        {
            get { return gameHasBegun; }
            set { gameHasBegun = value; }
        }
        public MenuHandler(Game game)
            : base(game)
        {

        }

        /// <summary>
        /// Only one branch runs per frame. A pending level load takes priority over a return to the
        /// game, and only when neither is pending does a menu update. Handing off enables and shows
        /// the level handler and disables this component, so menu updates stop until something
        /// re-enables it.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // The level handler gets the level number and a setup request before it becomes
            // visible. This component steps aside only during a mission, which LoadLevelOption
            // always marks.
            if (LoadLevel)
            {
                ((ProjectExplore)Game).levelHandler.Enabled = true;
                ((ProjectExplore)Game).levelHandler.LevelCount = LevelToLoad;
                ((ProjectExplore)Game).levelHandler.SetupLoad = true;
                if (gameInProgress)
                {
                    Enabled = false;
                    Visible = false;
                }
                LoadLevel = false;
                ((ProjectExplore)Game).levelHandler.Visible = true;
            }
            else if (returnToGame)
            {
                ((ProjectExplore)Game).levelHandler.Enabled = true;
                ((ProjectExplore)Game).levelHandler.Visible = true;
                Enabled = false;
                Visible = false;
                returnToGame = false;
            }
            else

                if (!GameHasBegun) logoMenu.Update(gameTime);
                else if (!gameInProgress) mainMenu.Update(gameTime);
                else pauseMenu.Update(gameTime);
            base.Update(gameTime);
        }
        /// <summary>
        /// Draws everything in units one third the size of the target, because of the scale of 3.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Targets FinalRenderHandler's render target unless its renderSet flag shows it has
            // already been set.
            if (!FinalRenderHandler.renderSet) Game.GraphicsDevice.SetRenderTarget(FinalRenderHandler.Target);
            // Front-to-back sorting means higher layer depths are drawn later. Text and the cursor
            // at 1 land over panels at 0.5.
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null,
                          Matrix.CreateTranslation(new Vector3(0, 0, 0)) *
                          Matrix.CreateRotationZ(0f) *
                          Matrix.CreateScale(new Vector3(3f, 3f, 0f)));
            // On the frame a return to the game was requested, only the captured game frame is
            // drawn, at full brightness, in place of any menu.
            if (!returnToGame)
                if (!GameHasBegun) logoMenu.Draw(spriteBatch, spriteFont);
                else if (!gameInProgress) mainMenu.Draw(spriteBatch, spriteFont);
                else pauseMenu.Draw(spriteBatch, spriteFont);
            else spriteBatch.Draw(gameScreen, Vector2.Zero, null, Color.White, 0f, Vector2.Zero, 0.33333f, SpriteEffects.None, 1);
            spriteBatch.End();
            base.Draw(gameTime);
        }
        public override void Initialize()
        {
            BuildMenu();
            base.Initialize();
        }
        /// <summary>
        /// Builds the whole tree from the current save data. The main menu leads to the mission
        /// list, medals, options and exit confirmation. The pause menu reuses the medals and
        /// options menus and adds confirmations for leaving the mission. The logo chain is created
        /// only while no save is loaded.
        /// </summary>
        public void BuildMenu()
        {
            mainMenu = new Menu(this);
            mainMenu.AddText("Y - Change Controller", new Vector2(BacktextRectangle.X, BacktextRectangle.Bottom));
            mainMenu.Tag = "MainMenu";


            // Once any level is recorded as complete, the mission list starts on Mission 1 (index
            // 1) instead of Intro.
            Menu singleMenu = new Menu(this, SaveHandler.GameSaveData.persistentUpgrades.levelsCompleteList.Count > 0 ? 1 : 0);
            mainMenu.AddOption(new LoadMenuOption("Play", mainMenu, "NULL", singleMenu));
            // Fills the mission list in index order: Intro at 0, Missions 1 to 4 at indices 1 to
            // 4, each opening its own LevelMenu, and Outro at 5.
            for (int i = 0; i <= 5; i++)
            {
                if ((i != 0 && i != 5))
                {
                    Menu lvlMenu = new LevelMenu(this, i);
                    lvlMenu.AddOption(new LoadLevelOption("Begin Mission", lvlMenu, i));
                    lvlMenu.AddOption(new BackOption(lvlMenu));
                    singleMenu.AddOption(new LockedLoadMenuOption("Mission " + i, singleMenu, "NULL", lvlMenu, i));
                }
                else
                {
                    string name;
                    if (i == 0) name = "Intro";
                    else name = "Outro";
                    singleMenu.AddOption(new LoadLevelOption(name, singleMenu, i));
                }
            }
            // Back becomes index 6, the last option, so numberOfOptions is 6.
            singleMenu.AddOption(new BackOption(singleMenu));
            Menu medalMenu = new MedalStatisticsMenu(this);
            mainMenu.AddOption(new LoadMenuOption("Medals", mainMenu, "NULL", medalMenu));
            medalMenu.AddOption(new BackOption(medalMenu));
            Menu optionMenu = new Menu(this);
            Menu sizeMenu = new ScreenSizeMenu(optionMenu, this);
            sizeMenu.disableBackground = true;
            optionMenu.Tag = "OptionsMenu";
            Menu creditMenu = new CreditMenu(this);
            // Default option 1 starts on Back, so a single A press does not delete data. The
            // return and exit confirmations below use the same default.
            Menu deleteMenu = new Menu(this, 1, "Really Delete All\nStored Data?");
            deleteMenu.AddOption(new DeleteDataOption(deleteMenu));
            deleteMenu.AddOption(new BackOption(deleteMenu));
            creditMenu.AddOption(new BackOption(creditMenu));
            mainMenu.AddOption(new LoadMenuOption("Options", mainMenu, "NULL", optionMenu));
            optionMenu.AddOption(new LoadMenuOption("Resize Screen", optionMenu, "NULL", sizeMenu));
            optionMenu.AddOption(new ToggleMusicOption(optionMenu));
            optionMenu.AddOption(new ToggleSoundEffectsOption(optionMenu));
            optionMenu.AddOption(new LoadMenuOption("Credits", optionMenu, "NULL", creditMenu));
            optionMenu.AddOption(new LoadMenuOption("Delete Data", optionMenu, "NULL", deleteMenu));
            optionMenu.AddOption(new BackOption(optionMenu));
            Menu returnMenu = new Menu(this, 1, "Return to\nMain Menu?\nProgress will be\nSaved.");
            returnMenu.AddOption(new ReturnToMainMenuOption(returnMenu));
            returnMenu.AddOption(new BackOption(returnMenu));
            Menu missionReturnMenu = new Menu(this, 1, "Return to\nMission Menu?\nProgress will be\nSaved.");
            missionReturnMenu.AddOption(new ReturnToLevelMenuOption(missionReturnMenu));
            missionReturnMenu.AddOption(new BackOption(missionReturnMenu));
            // During a mission, B at this root resumes the game through GoToPreviousMenu, as
            // Return does.
            pauseMenu = new Menu(this);
            pauseMenu.AddOption(new ReturnToGameOption(pauseMenu));
            pauseMenu.AddOption(new LoadMenuOption("Medals", pauseMenu, "NULL", medalMenu));
            pauseMenu.AddOption(new LoadMenuOption("Options", pauseMenu, "NULL", optionMenu));
            pauseMenu.AddOption(new LoadMenuOption("Mission Menu", pauseMenu, "NULL", missionReturnMenu));
            pauseMenu.AddOption(new LoadMenuOption("Main Menu", pauseMenu, "NULL", returnMenu));
            Menu exitMenu = new Menu(this, 1, "Exit to\nDashboard?");
            exitMenu.AddOption(new ReturnToDashboardOption(exitMenu));
            exitMenu.AddOption(new BackOption(exitMenu));
            mainMenu.AddOption(new LoadMenuOption("Exit", mainMenu, "NULL", exitMenu));
            // Only built before a save exists, so rebuilding after a data wipe keeps the current
            // logo chain.
            if (!SaveHandler.Loaded)
            {
                logoMenu = new ImageMenu(this, ContentManager.Load<Texture2D>("Images/menus/logo"), 4f);
                logoMenu.nextMenu = new PressStartMenu(this, ContentManager.Load<Texture2D>("Images/menus/title1"), ContentManager.Load<Texture2D>("Images/menus/title2"));
            }

        }
        protected override void LoadContent()
        {

            spriteBatch = new SpriteBatch(Game.GraphicsDevice);
            spriteFont = Game.Content.Load<SpriteFont>("Fonts/NormalFont");
            bigSpriteFont = Game.Content.Load<SpriteFont>("Fonts/BigFont");
            menuScreen = new RenderTarget2D(Game.GraphicsDevice, ProjectExplore.ScreenWidth, ProjectExplore.ScreenHeight, false, SurfaceFormat.Color, DepthFormat.None);
            base.LoadContent();
        }


        /// <summary>
        /// Draws the text centered on the given point, or, with verticalOffset, top-centered at it
        /// by moving down half its height. It returns the measured size so callers can stack
        /// blocks.
        /// </summary>
        public static Vector2 DrawStringHelper(string text, SpriteBatch spriteBatch, SpriteFont spriteFont, Vector2 position, bool verticalOffset)
        {
            Vector2 measurements = spriteFont.MeasureString(text);
            spriteBatch.DrawString(spriteFont, text, verticalOffset ? new Vector2(position.X, position.Y + measurements.Y / 2) : position,
                      Color.White, 0, measurements / 2, 1, SpriteEffects.None, 1);
            return measurements;
        }
        /// <summary>
        /// Closes any submenu under the main menu and restores its default selection. The submenus'
        /// own states are left as they are.
        /// </summary>
        public void ResetMainMenu()
        {
            mainMenu.onLowerMenu = false;
            mainMenu.optionSelected = mainMenu.defaultOption;
        }
    }
}
