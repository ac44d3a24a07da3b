/*
 * Runs the main menu screen: a fixed list of buttons whose visibility is switched to show the main
 * page, the options page or the pause page. A history stack records which page the back action
 * returns to. Three yes/no dialogs and two text panels sit above the buttons, and Update hands
 * input to only one of these layers per frame. The host sets the public delegates and calls pause
 * or finishNoArgument. loadPlaurs rebuilds the player list from assemblies in the "players" folder
 * and from the paths listed in players.txt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Reflection;
using System.IO;



namespace Game
{
    /// <summary>
    /// Receives the id of the button that was clicked; button2 passes the id it has just switched
    /// to.
    /// </summary>
    public delegate void buttonDeleget(int id);

    class gameMenu
    {
        ContentManager content;
        /// <summary>
        /// Holds page names pushed by optionKlik, selfGameStart and breakGame; backKlik pops one
        /// entry per call to decide which buttons to show, and "no" matches none of its cases, so
        /// popping it leaves the buttons unchanged.
        /// </summary>
        Stack<String> histori;
        /// <summary>
        /// Code reaches buttons by list index, not by id. Index and id agree for 0 to 5, but index
        /// 5 holds both ids 5 and 6, so index 6 is id 7 "lvl", 7 is id 8, 8 is id 9 "back", 9 is id
        /// 10 "break" and 10 is id 11 "finish".
        /// </summary>
        List<button> buttons;
        Texture2D fonMenu;

        /// <summary>
        /// Each dialog calls its handler only when yes is chosen; choosing no just closes it.
        /// </summary>
        formConfirm confirmExit, confirmBreak, confirmFinish;
        infoForm errorInformForm, helpInformForm;

        public delegate void delegatAddJetton(jetton obdgect);
        public delegate void delegatDeleteJetton();
        public delegate void menuDeleget();

        /// <summary>
        /// These stay null until the host assigns them; breakGame and buttonFinish call gameBreak
        /// without checking, so it must be set before the break or finish dialog can be confirmed.
        /// </summary>
        public delegatAddJetton addJetton = null;
        public delegatDeleteJetton deleteJetton = null, gameBreak=null;
        public menuDeleget lvlKonstruktorDelget = null, gameStart = null, gameExit = null;

        /// <summary>
        /// Set to false once a game starts, which stops button input and drawing; the text panels
        /// are still drawn so an error can show over the game.
        /// </summary>
        bool isMenuVizibl = true;
        public gameMenu(ContentManager content)
        {
            this.content = content;
            histori = new Stack<string>();
            buttons = new List<button>();
            fonMenu = content.Load<Texture2D>("content/plain");

            confirmBreak = new formConfirm(content, breakGame);
            confirmExit = new formConfirm(content, buttonExit);
            confirmFinish = new formConfirm(content, buttonFinish);
            errorInformForm = new infoForm(content, "");
            // The panel's constructor leaves it visible, so it is hidden at once and only
            // reappears through setTxt.
            errorInformForm.falseVisible(0);
            helpInformForm = new infoForm(content, "");
            helpInformForm.falseVisible(0);

            // The x value is the centre of the button, because the button constructor shifts its
            // rectangle left by half its width; rows are 60 pixels apart.
            button butt = new button(0, "start", 350, 160, buttonKlik, content);
            butt.visible = true;
            buttons.Add(butt);

            butt = new button(1, "proceed", 350, 100, buttonKlik, content);
            butt.visible = false;
            buttons.Add(butt);

            butt = new button(2, "option", 350, 220, optionKlik, content);
            butt.visible = true;
            buttons.Add(butt);

            butt = new button(3, "help", 350, 280, buttonKlik, content);
            butt.visible = true;
            buttons.Add(butt);

            butt = new button(4, "exit", 350, 340, buttonKlik, content);
            butt.visible = true;
            buttons.Add(butt);

            // Switches between ids 5 and 6 on each click; loadPlaurs reads its current id to
            // decide whether to add the trainer entry.
            butt = new button2(5,6,"typeGame1","typeGame2", 350, 160, typeGame, content);
            butt.visible = false;
            buttons.Add(butt);

            butt = new button(7, "lvl", 350, 220, buttonKlik, content);
            butt.visible = false;
            buttons.Add(butt);

            butt = new button(8, "loadPlaurs", 350, 280, buttonKlik, content);
            butt.visible = false;
            buttons.Add(butt);

            butt = new button(9, "back", 350, 340, backKlik, content);
            butt.visible = false;
            buttons.Add(butt);

            butt = new button(10, "break", 350, 160, buttonKlik, content);
            butt.visible = false;
            buttons.Add(butt);

            butt = new button(11, "finish", 350, 220, buttonKlik, content);
            butt.visible = false;
            buttons.Add(butt);
        }


        /// <summary>
        /// Runs only when both list delegates are set. It clears the list, adds the trainer entry
        /// when the toggle shows id 5, then loads each file in "players". A file is accepted only
        /// if its assembly has a type named exactly like the file, that type can be created with no
        /// arguments, and a method "ai" can be called on it.
        /// </summary>
        public void loadPlaurs() 
        {
            if (addJetton != null && deleteJetton != null)
            {
                deleteJetton();
                List<string> dlls = Directory.EnumerateFiles("players").ToList();
                string topDirektory = Environment.CurrentDirectory;
                // The trainer entry has a null type, so its jetton later builds a plain body
                // instead of body2.
                if (buttons[5].idButton == 5)
                addJetton(new jetton(content, null, "тренер"));

                // The array is sized to the file count and filled from the front, so unused slots
                // stay null and become empty lines in showError.
                string[] erors = new string[dlls.Count];
                int errorCount= 0;
                foreach (string x in dlls)
                {
                    // These flags choose the message: nothing loaded reports a compile error,
                    // while a created instance whose "ai" call or jetton creation failed reports a
                    // method error.
                    bool isCompile = false;
                    bool isMetod = false;
                    // Remove(0, 8) drops the "players/" prefix and the next Remove drops a
                    // four-character extension, so "players/Bob.dll" becomes "Bob". This runs
                    // outside the try, so each file name must keep at least four characters after
                    // the prefix. The type is then looked up by that bare name.
                    string name = x.Remove(0, 8);
                    name = name.Remove(name.Length - 4, 4);
                    try
                    {
                        Assembly asm = Assembly.LoadFile(topDirektory + Path.DirectorySeparatorChar + x);
                        // The continue skips the error bookkeeping below as well, so a file with
                        // the trainer's name is dropped without any message.
                        if (name == "тренер") continue;
                        Type type = asm.GetType(name);
                        object instance = Activator.CreateInstance(type);
                        isCompile = true;
                        MethodInfo methodInfo = type.GetMethod("ai");
                        // A test call with five zeros and two false values. A missing method
                        // leaves methodInfo null, and that failure or a mismatched signature is
                        // caught below and reported for this file.
                        methodInfo.Invoke(instance, new object[] { 0,0,0, 0, 0,false,false });
                        jetton jetton = new jetton(content, type, name);
                        isMetod = true;

                        addJetton(jetton);
                    }
                    catch{}
                    if (!isMetod)
                    {
                        string error = "ошибка метода AI() у " + name;
                        errorCount++;
                        if (!isCompile)
                        {
                            error = "ошибка компиляции " + name;
                        }
                        // Writing at errorCount - 1 keeps the messages packed at the front of the
                        // array.
                        erors[errorCount - 1] = error;
                    }
                }
                if (errorCount > 0)
                showError(erors);
                

                // Appending an empty string creates players.txt when it is missing, so opening the
                // reader does not fail.
                File.AppendAllText(topDirektory + Path.DirectorySeparatorChar + "players.txt", "");
                StreamReader reader = new StreamReader(topDirektory + Path.DirectorySeparatorChar + "players.txt");
                string txt;
                // Each line is expected to be a full path to an assembly; any failure on a line is
                // swallowed and, unlike the folder scan, nothing is reported.
                while ((txt = reader.ReadLine()) != null)
                {
                    try
                    {
                        Assembly asm = Assembly.LoadFile(txt);
                        string name = "";
                        // Scans backwards to the last separator to take the file name. A line with
                        // no separator runs the index below zero and throws, and that entry is
                        // skipped.
                        for (int i = txt.Length - 1; ; i--){ if (txt[i]==Path.DirectorySeparatorChar) break; name = txt[i] + name;}
                        // Drops a four-character extension, so a path ending in "Bob.dll" yields
                        // the type name "Bob".
                        name = name.Remove(name.Length - 4, 4);
                        if (name == "тренер") continue;
                        Type type = asm.GetType(name);
                        object instance = Activator.CreateInstance(type);
                        MethodInfo methodInfo = type.GetMethod("ai");
                        methodInfo.Invoke(instance, new object[] { 0, 0, 0, 0, 0, false, false});
                        addJetton(new jetton(content, type, name));
                    }
                    catch { }
                }
                reader.Close();
            }
        }
        /// <summary>
        /// Joins the messages one per line and opens the error panel, because setTxt also makes it
        /// visible.
        /// </summary>
        public void showError(string[] txt) 
        {
            
            string mes = "";
            foreach (string x in txt) mes += x + "\n";
            errorInformForm.setTxt(mes);
        }
        public void showHelp()
        {
            // The help panel always shows this fixed text.
            string mes = "когда то \r\nгде то \r\nбыло что то,\r\nно времена меняются";
            helpInformForm.setTxt(mes);
        }

        /// <summary>
        /// Checks layers in priority order: open dialogs first, then open text panels, then the
        /// buttons. This keeps a click on a dialog from also reaching a button underneath it.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (isMenuVizibl)
            {
                if (confirmBreak.visible || confirmExit.visible || confirmFinish.visible)
                {
                    // All three dialogs are updated together; each ignores input while it is
                    // hidden.
                    confirmBreak.Update(gameTime);
                    confirmExit.Update(gameTime);
                    confirmFinish.Update(gameTime);
                }
                else
                    if (errorInformForm.visible || helpInformForm.visible)
                    {
                        errorInformForm.Update(gameTime);
                        helpInformForm.Update(gameTime);
                    }
                    else
                        foreach (button x in buttons)
                            x.Update(gameTime);
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            if (isMenuVizibl)
            {
                // The background panel is drawn at a fixed rectangle under whichever layer is
                // showing.
                spriteBatch.Draw(fonMenu, new Rectangle(160, 90, 380, 320), Color.White);
                if (confirmBreak.visible || confirmExit.visible || confirmFinish.visible)
                {
                    confirmBreak.Draw(spriteBatch);
                    confirmExit.Draw(spriteBatch);
                    confirmFinish.Draw(spriteBatch);
                }
                else
                {
                    foreach (button x in buttons)
                        x.Draw(spriteBatch);
                }
            }
            // The panels are drawn after the menu and even while it is hidden, so they cover both
            // the buttons and the game.
            errorInformForm.Draw(spriteBatch);
            helpInformForm.Draw(spriteBatch);
        }


        /// <summary>
        /// Ids 2 and 9 do nothing here because those buttons are wired to optionKlik and backKlik;
        /// ids 5 and 6 go to typeGame.
        /// </summary>
        void buttonKlik(int id)
        {
            switch (id)
            {
                case 0:
                    selfGameStart();
                    break;
                case 1:
                    selfGameStart();
                    break;
                case 2:
                    break;
                case 3:
                    showHelp();
                    break;
                case 4:
                    confirmExit.visible = true;
                    break;

                case 7:
                    if (lvlKonstruktorDelget != null)
                        lvlKonstruktorDelget();
                    break;
                case 8:
                    loadPlaurs();
                    break;
                case 9:
                    break;
                case 10:
                    confirmBreak.visible = true; break;
                case 11:
                    confirmFinish.visible = true;
                    break;
            }
        }
        /// <summary>
        /// Reloads the list on every toggle, so the trainer entry appears or disappears with the
        /// selected game type.
        /// </summary>
        void typeGame(int id) { loadPlaurs(); }
        /// <summary>
        /// Hides the main page and shows indexes 5 to 8: the type toggle, lvl, loadPlaurs and back.
        /// </summary>
        void optionKlik(int x) 
        {
            histori.Push("option");
            buttons[0].visible = false;
            buttons[1].visible = false;
            buttons[2].visible = false;
            buttons[3].visible = false;
            buttons[4].visible = false;
            buttons[5].visible = true;
            buttons[6].visible = true;
            buttons[7].visible = true;
            buttons[8].visible = true;
        }
        /// <summary>
        /// Example: starting from the main page, selfGameStart leaves "gameStart" under "start".
        /// pause then pops "start", which shows proceed, break and finish. A later call pops
        /// "gameStart", which shows start and finish again. Help and exit stay as they were.
        /// </summary>
        void backKlik(int x)
        {
            // With an empty stack the main page is restored and the pause-page buttons at indexes
            // 9 and 10 are hidden.
            if (histori.Count == 0)
            {
                    buttons[0].visible = true;
                    buttons[1].visible = false;
                    buttons[2].visible = true;
                    buttons[3].visible = true;
                    buttons[4].visible = true;
                    buttons[9].visible = false;
                    buttons[10].visible = false;
            }
            else
            {
                string entry = histori.Pop();
                switch (entry)
                {
                    case "option":
                        buttons[0].visible = true;
                        buttons[2].visible = true;
                        buttons[3].visible = true;
                        buttons[4].visible = true;
                        buttons[5].visible = false;
                        buttons[6].visible = false;
                        buttons[7].visible = false;
                        buttons[8].visible = false;
                        break;
                    case "start":
                        buttons[0].visible = false;
                        buttons[1].visible = true;
                        buttons[2].visible = false;

                        buttons[9].visible = true;
                        buttons[10].visible = true;
                        break;
                    case "gameStart":
                        buttons[0].visible = true;
                        buttons[1].visible = false;
                        buttons[2].visible = false;
                        buttons[3].visible = true;
                        buttons[4].visible = true;
                        buttons[9].visible = false;
                        buttons[10].visible = true;
                        break;
                }
            }
        }

        /// <summary>
        /// "gameStart" is pushed only when the stack is empty, so it stays at the bottom while
        /// "start" is pushed on every start or resume.
        /// </summary>
        void selfGameStart()
        {
            if (histori.Count == 0) histori.Push("gameStart");
            histori.Push("start");
            isMenuVizibl = false;
            if (gameStart != null)
                gameStart();
        }
        /// <summary>
        /// Shows the menu again and applies the page on top of the history, which after a start is
        /// the pause page.
        /// </summary>
        public void pause()
        {
            isMenuVizibl = true;
            backKlik(0);
        }
        /// <summary>
        /// Pushes "no" before breaking the game, so the next backKlik uses up that entry without
        /// changing any buttons.
        /// </summary>
        void breakGame(int x) 
        {
            histori.Push("no");
            gameBreak();
        }

        /// <summary>
        /// Lets the host end the game directly, skipping the finish dialog.
        /// </summary>
        public void finishNoArgument() { buttonFinish(0); }

        /// <summary>
        /// Clears the history, so the next backKlik falls back to the main page, then reloads the
        /// player list.
        /// </summary>
        void buttonFinish(int id) {
            histori.Clear();
            gameBreak(); 
            loadPlaurs(); 
        }
        void buttonExit(int id) { if (gameExit != null) gameExit(); }
    }

    
    /// <summary>
    /// A clickable sprite whose texture holds three frames stacked vertically. The hit rectangle is
    /// two fifths of the texture width and one third of its height, and it is centred on the given
    /// x.
    /// </summary>
    class button
    {
        internal Rectangle rectangle;
        internal Texture2D sprite;
        public int idButton;
        internal buttonDeleget buttonPressed = null;
        int mousKlic = 0;

        public bool visible = false;
        public button(int id, string fileName, int x, int y, buttonDeleget buttonPressed, ContentManager content)
        {
            idButton = id;
            this.buttonPressed = buttonPressed;
            sprite = content.Load<Texture2D>("content/button/" + fileName);
            // With integer division a 500×300 texture gives 500 - 300 = 200 wide and 300 - 200 =
            // 100 high.
            rectangle = new Rectangle(x, y, sprite.Width - sprite.Width * 3 / 5, sprite.Height - sprite.Height * 4 / 6);
            rectangle.X = x - rectangle.Width / 2;
        }

        internal virtual void klikButton(int x) { 
            if (buttonPressed != null)
                buttonPressed(x); 
        }
        
        /// <summary>
        /// mousKlic works as a small state machine: 0 means outside or not ready, 1 means hovering
        /// with the button up, and 2 means pressed after hovering. A click fires only on release
        /// from 2, so a press that starts outside the button never clicks.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            MouseState state = Mouse.GetState();
            if (visible && rectangle.Intersects(new Rectangle(state.X, state.Y, 1, 1)))
            {
                if (state.LeftButton == ButtonState.Released && mousKlic == 2)
                {
                    mousKlic = 0;
                    klikButton(idButton);
                }
                if (state.LeftButton == ButtonState.Pressed && mousKlic == 1)
                {
                    mousKlic = 2;
                }
                else
                    if (state.LeftButton == ButtonState.Released)
                        mousKlic = 1;
            }
            else mousKlic = 0;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            if (visible)
            {
                
                // Frame choice: state 0 draws the middle third, hover draws the top third and
                // pressed draws the bottom third.
                Rectangle a = new Rectangle(0, sprite.Height / 3, sprite.Width, sprite.Height / 3);
                if (mousKlic==1) a.Y = 0;
                if (mousKlic == 2) a.Y = a.Height*2;
                spriteBatch.Draw(sprite, rectangle, a, Color.White);
            }
        }
    }
    /// <summary>
    /// A two-state toggle. Each click swaps the texture and the id between its two values and
    /// re-centres the rectangle on the original x, because the two textures may differ in size.
    /// </summary>
    class button2 : button
    {
        Texture2D sprite1, sprite2;
        int id1, id2, koordinatX;

        public button2(int id,int id2, string fileName,string fileName2, int x, int y, buttonDeleget buttonPressed, ContentManager content)
            : base(id, fileName, x, y, buttonPressed, content) 
        {
            koordinatX = x;
            id1 = id;
            this.id2 = id2;
            sprite1 = content.Load<Texture2D>("content/button/" + fileName);
            sprite2 = content.Load<Texture2D>("content/button/" + fileName2);

        }
        internal override void klikButton(int x)
        {
            if (buttonPressed != null) 
            {
                if (idButton == id1)  {sprite = sprite2;idButton = id2;}
                else {sprite = sprite1; idButton = id1; }
            }
            rectangle.Width = sprite.Width - sprite.Width * 3 / 5; 
            rectangle.Height = sprite.Height - sprite.Height * 4 / 6; 
            rectangle.X = koordinatX - rectangle.Width / 2; 
            // The handler receives the new id, so the first click on a toggle created with 5 and 6
            // reports 6.
            buttonPressed(idButton); 
        }
    }

    /// <summary>
    /// A yes/no dialog that starts hidden. Yes closes it and calls the handler with 31; no only
    /// closes it.
    /// </summary>
    class formConfirm
    {
        Texture2D spriteConfirm;
        button buttonYes;
        button buttonNo;
        buttonDeleget buttonklic;

        public bool visible = false;

        public formConfirm(ContentManager content, buttonDeleget buttonklic)
        {
            this.buttonklic = buttonklic;
            spriteConfirm = content.Load<Texture2D>("content/button/confirm");
            buttonNo = new button(30, "no", 450, 250, klicNO, content);
            buttonNo.visible = true;
            buttonYes = new button(31, "yes", 250, 250, klicYes, content);
            buttonYes.visible = true;
        }
        void klicYes(int i) 
        {
            visible = false;
            buttonklic(31);
        }
        void klicNO(int i) {visible = false;}
        

        public void Update(GameTime gameTime)
        {
            if (visible)
            {
                buttonYes.Update(gameTime);
                buttonNo.Update(gameTime);
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            if (visible)
            {
                spriteBatch.Draw(spriteConfirm, new Rectangle(250, 150, 200, 50), Color.White);
                buttonNo.Draw(spriteBatch);
                buttonYes.Draw(spriteBatch);
            }
        }
    }
    /// <summary>
    /// A text panel with an ok button. The ok button starts hidden, and Update forwards input to it
    /// even while the panel is hidden, which does nothing until setTxt shows the button.
    /// </summary>
    class infoForm
    {
        button ok;
        ABC txt;
        Texture2D sprite;
        Rectangle rect;
        public bool visible;

        public infoForm(ContentManager content, string txt)
        {
            visible = true;
            rect = new Rectangle(100,60,520,350);
            Rectangle rectA = new Rectangle(110, 70, 500, 340);
            this.txt = new ABC(content,rectA);
            this.txt.setText(txt);
            sprite = content.Load<Texture2D>("content/plain");
            ok = new button(88,"ok",360,420, falseVisible, content);
        }
        public void setTxt(string txt)
        {
            visible = true;
            ok.visible = true;
            this.txt.setText(txt);
        }
        /// <summary>
        /// Matches the button handler signature so the ok button can call it; it also clears the
        /// text.
        /// </summary>
        public void falseVisible(int id) { visible = false; ok.visible = false; txt.setText("");}

        public void Update(GameTime gameTime) { ok.Update(gameTime); }
        public void Draw(SpriteBatch spriteBatch)
        {
            if (visible)
            {
                spriteBatch.Draw(sprite,rect, Color.White);
                txt.Draw(spriteBatch);
                ok.Draw(spriteBatch);
            }
        }
    }
}
