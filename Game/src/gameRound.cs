using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;

namespace Game
{

    /// <summary>
    /// Runs one contest: owns the arena blocks, fighters, shots and tokens, and moves between
    /// paused, playing and between-round states through isPause and isBreckGame.
    /// </summary>
    class gameRound
    {
        public delegate void ButtonDeleget();
        public ButtonDeleget pauseButton = null;
        public ButtonDeleget finishButton = null;
        private ABC abcRaundTime;//////агрессия реалтаймов(на каждый раунд менять)
        private ABC abcIsRound;//////агрессия реалтаймов(на каждый раунд менять)
        private ABC abcRezultRound;//////агрессия реалтаймов(на каждый раунд менять)
        private ABC abcChempion;//////агрессия реалтаймов(на каждый раунд менять)
        private button buttonOK;//////агрессия реалтаймов(на каждый раунд менять)
        private button buttonOKChempion;//////агрессия реалтаймов(на каждый раунд менять)
        public List<sight> sights = new List<sight>();
        Stack<Color> colors;//////агрессия рандомов(на каждый раунд менять)
        List<blok> bloks;//////агрессия динамика(на каждый раунд менять)---блоки назначуються только при конструкторе
        List<shot> shots;//////агрессия динамика
        List<body> bodys;//////агрессия динамика
        List<jetton> jettons;//////агрессия динамика(на каждый раунд менять)--метод трэнера
        Texture2D spriteBlok;
        Texture2D spriteBonus;
        Texture2D fonPanel;
        int timeVizibleCountRound = 0;
        int GAMEtime = 30000;
        int isGAMEtime = 30000;
        int lastWheel = 0;
        int shiftY = 0;
        bool isTrener = true;//////при смене трэнера блоки назначаются
        int isCountRaound = 0;//////текущий раунд---сичитать 0-3
        List<Rectangle> floor = new List<Rectangle>();
        bool isPause = true;
        bool isBreckGame = true;

        public gameRound(ContentManager content)
        {
            buttonOK = new button(0, "ok", 350, 400, buttonBreakKlik, content);
            buttonOKChempion = new button(0, "ok", 350, 400, buttonChempionKlik, content);
            fonPanel = content.Load<Texture2D>("content/panel");
            abcRaundTime = new ABC(content, new Rectangle(330, 5, 100, 50));
            abcRaundTime.setSize(20);
            abcRaundTime.setColor(Color.White);
            abcIsRound = new ABC(content, new Rectangle(220, 40, 400, 200));
            abcIsRound.setSize(50);
            abcIsRound.setColor(Color.White);
            abcRezultRound = new ABC(content, new Rectangle(80, 250, 200, 200));
            abcRezultRound.setText("\n\nвыстрелов:\n\nпопаданий:\n\nранений:");
            abcRezultRound.setColor(Color.White);
            abcRezultRound.setSize(18);
            abcChempion = new ABC(content, new Rectangle(80, 150, 400, 400));
            abcChempion.setText("\n\nвыстрелов:\n\nпопаданий:\n\nранений:");
            abcChempion.setColor(Color.White);
            abcChempion.setSize(22);
            bloks = new List<blok>();
            floor = new List<Rectangle>();
            shots = new List<shot>();
            bodys = new List<body>();
            jettons = new List<jetton>();
            randomColor();
            spriteBlok = content.Load<Texture2D>("content/Blok");
            spriteBonus = content.Load<Texture2D>("content/bonus");
            lvlKonstruktor();
            for (int i = 0; i < 4; i++)
            {

                sight sight = new sight();
                sight.image2 = content.Load<Texture2D>("content/plain");
                sight.image = content.Load<Texture2D>("content/sight");
                sights.Add(sight);
            }
            sights[0].color = Color.White;

            sights[1].color = Color.Red;

            sights[2].color = Color.Blue;

            sights[3].color = Color.Green;
        }
        private void randomColor()
        {
            Color[] color1 = { Color.Green, Color.Blue, Color.Red, Color.White };////рандом
            colors = new Stack<Color>();
            Random rand = new Random();
            // Only indices 0-2 are drawn, so the first three pushes are a shuffle of Green, Blue
            // and Red; Black marks a used slot, and the loop ends once three distinct colours are
            // in.
            while (colors.Count < 3)
            {
                int i = rand.Next(3);/////цифра определяющая заполнеость stak
                if (color1[i] != Color.Black)
                {
                    colors.Push(color1[i]);//////заполнение stak
                    color1[i] = Color.Black;
                }
            }
            // White at index 3 is never drawn above, so it is always pushed last and always popped
            // first, leaving a stack of exactly four colours.
            foreach (Color i in color1)
                if (i != Color.Black)
                    colors.Push(i);
        }
        public void Update(GameTime gameTime)
        {
            // Whole seconds, then hundredths taken from the leftover milliseconds; 12345 ms shows
            // as "12:34".
            abcRaundTime.setText((isGAMEtime / 1000) + ":" + (isGAMEtime % 1000 / 10));
            //////показывает текущий раунд, вывод значит сообщение с номером раунда, отсчитывать время перед началом раунда.
            if (timeVizibleCountRound > 0)

                timeVizibleCountRound -= gameTime.ElapsedGameTime.Milliseconds;
            buttonOK.Update(gameTime);
            buttonOKChempion.Update(gameTime);
            MouseState mouse = Mouse.GetState();//////получаем состояния мыши
            // Scrolling the token panel only works with more than eight tokens and with the cursor
            // over the side panel at x 700-900, y 0-500.
            if (jettons.Count > 8 && mouse.X > 700 && (mouse.X < 900) && (mouse.Y > 0) && (mouse.Y < 500))/////проверка контроля отображением жетонов.
            {
                bool isScrolled = false;
                // Only the direction of the wheel change counts, not its size, so each notch moves
                // the list 10 pixels; lastWheel stores the last wheel value as the reference.
                if ((mouse.ScrollWheelValue > lastWheel))////если сдвиг увеличился.получаем право прокрутки
                {
                    // Scrolls up only while the bottom of the list (60 pixels per token) still
                    // lies below the 500-pixel panel edge.
                    if (!((jettons.Count) * 60 + shiftY <= 500)) ////если сдвиг за нижней границей.то прокрутка доступна.
                        shiftY -= 10;/////двигаем.
                    lastWheel = mouse.ScrollWheelValue;////изменяем точку отсчета
                    isScrolled = true;
                }
                if (mouse.ScrollWheelValue < lastWheel)///если сдвиг уменьшился
                {
                    // Scrolls back down only while the list is above its starting offset of 0.
                    if (!(shiftY >= -1))///если сдвиг за верхней границей.то прокрутка доступна.
                        shiftY += 10;////двигаем.
                    lastWheel = mouse.ScrollWheelValue;////изменяем точку отсчета
                    isScrolled = true;
                }
                ///////если изменения были то присваиваем новую кординату жетонам
                if (isScrolled)///если в этом есть смысл!! если сдвиг в границах
                    foreach (jetton i in jettons)///выполняем перебор всех жетонов
                        i.setShiftY(shiftY);///изменяем их кординаты.
            }
            ////////////////////////////если пауза не убрана то вычислять нижний код.
            if (!isPause)
            {
                if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                {
                    isPause = true;
                    if (pauseButton != null)
                        pauseButton();
                }
                // The round clock counts down only while play is running, so the pause time is not
                // counted.
                isGAMEtime -= gameTime.ElapsedGameTime.Milliseconds;
                foreach (shot i in shots)
                    i.Update(gameTime);
                // Hits are checked before dead shots are removed, so a shot can still land on the
                // frame it ends.
                checkHits();
                deleteShot();
                foreach (body i in bodys)
                {
                    i.Update(gameTime);
                }
                // The clock is held at zero so the display never shows a negative time before
                // gameFinish resets it.
                if (isGAMEtime < 0)
                {
                    isGAMEtime = 0;
                    gameFinish();
                }
            }
            // Tokens get their updates only between rounds in trainer mode.
            if ((isBreckGame) && (isTrener))
            {
                foreach (jetton i in jettons)
                {
                    i.Update(gameTime);
                }
            }
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (blok i in bloks)
                i.Draw(spriteBatch);
            foreach (body i in bodys)
                i.Draw(spriteBatch);
            foreach (shot i in shots)
                i.Draw(spriteBatch);
            // The side panel is drawn after the arena and before the tokens so the tokens sit on
            // top of it.
            spriteBatch.Draw(fonPanel, new Rectangle(700, 0, 200, 500), Color.White);
            foreach (jetton i in jettons)
                i.Draw(spriteBatch);
            buttonOK.Draw(spriteBatch);
            buttonOKChempion.Draw(spriteBatch);
            abcRaundTime.Draw(spriteBatch);
            if (buttonOK.visible)
            {
                abcRezultRound.Draw(spriteBatch);
            }
            if (buttonOKChempion.visible)
                abcChempion.Draw(spriteBatch);
            if (timeVizibleCountRound > 0)
            {

                abcIsRound.Draw(spriteBatch);
            }
            foreach (sight i in sights)
                i.Draw(spriteBatch);
        }
        public void gameStart()
        {
            isBreckGame = false;
            // Each call flips pause, so the same call both starts and resumes play.
            isPause = !isPause;
            // Tokens are picked only when the colour stack is full, which means no token holds a
            // colour yet and a new round is starting.
            if (colors.Count == 4)
                pickJatton();
        }
        /// <summary>
        /// Round 0 draws at random from the tokens that have played no round; round 1 picks from
        /// the tokens that have played one round, in rank order; later rounds take the top four
        /// ranks.
        /// </summary>
        private void pickJatton()///////////выбираем жетоны участвующие в раунде
        {
            randomColor();
            Random rand = new Random();
            if (isCountRaound == 0)
            {
                List<int> number = new List<int>();
                int j = 0;
                foreach (jetton i in jettons)
                {
                    if (i.countRound == 0)
                        number.Add(j);
                    j++;
                }///////заполним первоначальный массив нулевых кординат
                int aktiv;
                // Group size by pool size: a pool of 1, 2 or 3 plays at once, 5 or 6 split 3 + the
                // rest, and everything else plays 4 at a time; 7 gives 4, then 3.
                switch (number.Count)
                {
                    case 1: aktiv = 1; break;
                    case 2: aktiv = 2; break;
                    case 3: aktiv = 3; break;
                    case 5: aktiv = 3; break;
                    case 6: aktiv = 3; break;
                    default: aktiv = 4; break;
                }
                while (aktiv > 0)/////бюрается одно из двузначений
                {
                    int number2 = rand.Next(number.Count);///присваеваем одну из первоначальных кордината жетуна
                    aktivJetton(jettons[number[number2]]);///активируем жетон
                    // Rounds are counted only outside trainer mode, so trainer picks never use up
                    // a token's round.
                    if (!isTrener)
                        jettons[number[number2]].countRound++;
                    number.RemoveAt(number2);
                    aktiv--;
                }
            }
            else
                if (isCountRaound == 1)
                {
                    List<int> number = new List<int>();
                    int j = 0;
                    foreach (jetton i in jettons)
                    {
                        if (i.countRound == 1)
                            number.Add(j);
                        j++;
                    }///////заполним первоначальный массив нулевых кординат
                    int aktiv;
                    switch (number.Count)
                    {
                        case 1: aktiv = 1; break;
                        case 2: aktiv = 2; break;
                        case 3: aktiv = 3; break;
                        case 5: aktiv = 3; break;
                        case 6: aktiv = 3; break;
                        default: aktiv = 4; break;
                    }
                    // Walks rank 0, 1, 2... and takes the best-ranked tokens from the pool; if the
                    // pool holds fewer than aktiv tokens, rank keeps rising and the loop never
                    // ends.
                    for (int rank = 0; aktiv > 0; rank++)
                        for (int i = 0; i < number.Count; i++)
                            if (jettons[number[i]].selfNumder() == rank)
                            {
                                aktivJetton(jettons[number[i]]);///активируем жетон
                                jettons[number[i]].countRound++;
                                number.RemoveAt(i);
                                aktiv--;///подобрали одного
                                break;
                            }
                }
            if (isCountRaound > 1)
            {
                // Rank j goes to slot j, so colours are handed out in rank order.
                for (int j = 0; j < 4; j++)
                    for (int i = 0; i < jettons.Count; i++)
                    {
                        if (jettons[i].selfNumder() == j)
                        {
                            aktivJetton(jettons[i]);///активируем жетон
                            jettons[i].countRound++;
                        }
                    }
            }
        }
        public void gameFinish()
        {
            isPause = true;
            shots.Clear();
            foreach (body i in bodys)
            {
                i.endRound();
                i.rezultRound();
            }
            // The OK button starts the next round once it is pressed.
            buttonOK.visible = true;////начать новый раунд
            isBreckGame = true;
            isGAMEtime = GAMEtime;
        }
        /// <summary>
        /// Stops the round: every active token is clicked again to take back its colour, and the
        /// clock and shots are reset.
        /// </summary>
        public void gameBreak()
        {
            isGAMEtime = GAMEtime;
            foreach (jetton i in jettons)
            {
                if (i.selfActive())
                    i.klikJetton(i);
            }
            shots.Clear();
            // pauseButton is called twice, so the two changes of pause state cancel out.
            if (pauseButton != null)
            {
                pauseButton();
                pauseButton();
            }
            isBreckGame = true;
            randomColor();
        }
        private void showNumberRound()
        {
            abcIsRound.setText("РАУНД № " + (isCountRaound + 1));
            timeVizibleCountRound = 1400;
        }
        /// <summary>
        /// Once no token is left with a round count equal to the current round, every token has
        /// played it and the contest moves to the next round.
        /// </summary>
        private void buttonBreakKlik(int x)
        {
            buttonOK.visible = false;
            gameBreak();
            if (!isTrener)
            {
                int temp = 0;
                foreach (jetton i in jettons)
                    if (i.countRound == isCountRaound) temp++;
                if (temp == 0)
                {
                    isCountRaound++;
                    sortingJettons();///отсортировали
                    showNumberRound();
                }
            }
            else
            {
                sortingJettons();///отсортировали
            }
            // A winner is looked for only outside trainer mode, after round 3 starts, with four
            // tokens or fewer.
            if ((isTrener == false) && (isCountRaound > 2) && (jettons.Count < 5))
            {
                bool champion = true;
                int best = 0;
                for (int i = 1; i < (jettons.Count); i++)
                    if (jettons[i].selfOchki() > jettons[best].selfOchki())
                    {
                        best = i;
                    }
                // A tie with the top score means there is no winner, and play goes on for another
                // round.
                for (int i = 0; i < jettons.Count; i++)
                    if ((i != best) && (jettons[i].selfOchki() == jettons[best].selfOchki()))
                    {
                        best = i;
                        champion = false;
                        break;
                    };

                if (champion)
                {
                    foreach (jetton i in jettons)
                        if (i.selfActive())
                            i.klikJetton(i);
                    showChempion(jettons[best]);
                    return;
                }
            }
            randomColor();
        }
        private void buttonChempionKlik(int x)
        {
            buttonOKChempion.visible = false;
        }
        private void showChempion(jetton playr)
        {
            buttonOKChempion.visible = true;
            abcChempion.setText("ПОБЕДИТЕЛем является- " + playr.selfName() + "\n   выстрелов: " + playr.selfCountShot() + "\n   попаданий: " + playr.selfCountShell_hit() + "\n   ранений: " + playr.selfCountWounds());
        }
        public void checkHits()
        {
            foreach (body i in bodys)
            {
                if (!i.isDamaged())
                    foreach (shot j in shots)
                        if (j.RectangleIntersects(i.RectangleIntersects(), true))
                        {
                            i.setDamag();
                        }
            }

        }
        /// <summary>
        /// Fills in how far away, in the direction the fighter faces, the nearest other fighter and
        /// the nearest shot coming toward it are, and stores lines for sights to draw.
        /// </summary>
        private void requestDistance(body obgact)
        {
            int aktivPosit = 0;
            // The sight whose colour matches the fighter is found; with no match, slot 0 is used.
            for (int i = 0; i < 4; i++)// фишки всегда будут равны только четырем
                if (sights[i].color == obgact.color)
                    aktivPosit = i;
            SpriteEffects facing = obgact.turnEffect;////определение сторону в какую смотрит герой
            int lenghtFloor = 340; ///определение нового длинны пола
            List<Rectangle> floor1 = new List<Rectangle>();///пара или одиночна полова есть или новое появление роли
            Rectangle bodyRect = obgact.RectangleIntersects();
            if (facing == SpriteEffects.None)
            {
                // Sight band 340 long, starting at the fighter's front edge, with Y rounded down
                // to the 100-pixel row.
                floor1.Add(new Rectangle(bodyRect.X + bodyRect.Width, (bodyRect.Y / 100) * 100, lenghtFloor, 90));
                // The arena is 700 wide, so the band wraps: a band from 500 to 840 splits into
                // 500..700 and 0..140.
                if (floor1[0].X + floor1[0].Width > 700)
                {
                    Rectangle minRect = floor1[0];
                    floor1.Add(new Rectangle(0, minRect.Y, minRect.X + minRect.Width - 700, 90));
                    minRect.Width -= floor1[1].Width;
                    floor1[0] = minRect;
                }
            }
            else
            {
                floor1.Add(new Rectangle(bodyRect.X - lenghtFloor, (bodyRect.Y / 100) * 100, lenghtFloor, 90));
                if (floor1[0].X < 0)
                {
                    Rectangle minRect = floor1[0];
                    // Leftward wrap: a band from -100 to 240 becomes 0..240 plus 600..700.
                    floor1.Add(new Rectangle(700 + minRect.X, minRect.Y, minRect.X * -1, 90));
                    minRect.Width = minRect.Width + minRect.X;
                    minRect.X = 0;
                    floor1[0] = minRect;
                }
            }
            sights[aktivPosit].floor = floor1;
            int isBody = 0;///пока выставит значения проходит вычисления
            int isShot = 0;
            Rectangle floor = floor1[0];////определение пола(по первому массиву)
            foreach (body i in bodys)////перебираем все body
            {
                if (i == obgact)//////если вычиляемый
                { }
                else////если нет
                    if (i.RectangleIntersects().Intersects(floor))////если этот body касается поля
                    {
                        if (facing == SpriteEffects.None)///если смотрит направо
                        {
                            // Keeps the smallest non-zero distance; 0 means nothing was found, so
                            // a distance of exactly 0 is treated as no hit.
                            if (!((i.selfKoordinat() - obgact.selfKoordinat() >= isBody) && (isBody != 0)))
                                isBody = i.selfKoordinat() - obgact.selfKoordinat();
                        }
                        else
                        {
                            if (!((obgact.selfKoordinat() - i.selfKoordinat() >= isBody) && (isBody != 0)))
                                isBody = obgact.selfKoordinat() - i.selfKoordinat();
                        }
                    }
            }
            foreach (shot i in shots)////тоже самое только с пулями
            {
                // Shots facing the same way as the fighter are skipped, so only shots coming
                // toward it count.
                if (facing == i.turnEffect)
                { }
                else
                    if (i.RectangleIntersects(floor, false))
                {
                    if (facing == SpriteEffects.None)
                    {
                        if (!((i.selfKoordinat() - obgact.selfKoordinat() >= isShot) && (isShot != 0)))
                            isShot = i.selfKoordinat() - obgact.selfKoordinat();
                    }
                    else
                    {
                        if (!((obgact.selfKoordinat() - i.selfKoordinat() >= isShot) && (isShot != 0)))
                            isShot = obgact.selfKoordinat() - i.selfKoordinat();
                    }
                }
            }
            //////////////////////самый последний пол это он при котором не появиться никакой дыры влево или вправо
            ///////нужно вычислить градус отсутствия препятствий справа или слева
            bool mem1 = true, mem2 = true;
            int orintPosit = -1, startPosit;
            if (facing == SpriteEffects.None)
            {
                orintPosit = 1;

            }
            if (isBody != 0)
            {
                mem1 = false;
                sights[aktivPosit].xBody = new Rectangle(obgact.selfKoordinat() + isBody * orintPosit, floor.Y, 2, 50);
            }
            else
                sights[aktivPosit].xBody = new Rectangle(0, 0, 0, 0);
            if (isShot != 0)
            {
                mem2 = false;
                sights[aktivPosit].xShot = new Rectangle(obgact.selfKoordinat() + isShot * orintPosit, floor.Y + 40, 2, 40);
            }
            else
                sights[aktivPosit].xShot = new Rectangle(0, 0, 0, 0);
            /////////////с пол который готов переходить вправо или влево поступить нужно соответвующе на присутствия на ниже стоящем полу
            if (floor1.Count > 1)
            {
                floor = floor1[1];
                if (isBody == 0)
                {
                    foreach (body i in bodys)////перебираем все body
                    {
                        if (i == obgact)//////если вычиляемый
                        { }
                        else////если нет
                            if (i.RectangleIntersects().Intersects(floor))////если этот body касается поля
                            {
                                if (facing == SpriteEffects.None)///если смотрит направо
                                {
                                    if (!((i.selfKoordinat() >= isBody) && (isBody != 0)))
                                        isBody = i.selfKoordinat();
                                }
                                else
                                {
                                    if (!((700 - i.selfKoordinat() >= isBody) && (isBody != 0)))
                                        isBody = (700 - i.selfKoordinat());
                                }
                            }
                    }
                    if (isBody != 0)
                        isBody += floor1[0].Width;
                }
                if (isShot == 0)
                {
                    foreach (shot i in shots)////тоже самое только с пулями
                    {
                        if (facing == i.turnEffect)
                        { }
                        else
                            if (i.RectangleIntersects(floor, false))
                        {
                            if (facing == SpriteEffects.None)
                            {
                                if (!((i.selfKoordinat() >= isShot) && (isShot != 0)))
                                    isShot = i.selfKoordinat();
                            }
                            else
                            {
                                if (!((700 - i.selfKoordinat() >= isShot) && (isShot != 0)))
                                    isShot = (700 - i.selfKoordinat());
                            }
                        }
                    }
                    if (isShot != 0)
                        isShot += floor1[0].Width;
                }
                orintPosit = -1;
                startPosit = 700;
                if (facing == SpriteEffects.None)
                {
                    orintPosit = 1;
                    startPosit = 0;

                }
                if ((isBody != 0) && (mem1))
                    sights[aktivPosit].xBody = new Rectangle(startPosit + (isBody - floor1[0].Width) * orintPosit, floor.Y, 2, 50);
                if ((isShot != 0) && (mem2))
                    sights[aktivPosit].xShot = new Rectangle(startPosit + (isShot - floor1[0].Width) * orintPosit, floor.Y + 40, 2, 40);
            }
            sights[aktivPosit].vizible = true;
            // The distances go back to the fighter; 0 means nothing in sight.
            obgact.setClosestRival(isBody);
            obgact.setNearestShell(isShot);
        }
        public void lvlKonstruktor()
        {
            bloks.Clear();
            floor.Clear();
            Random rand = new Random();
            // The grid is 10 columns of 70 pixels by 5 rows of 100; each cell gets a block with
            // odds 4 in 5, and its top edge becomes a 2-pixel floor strip.
            for (int i = 0; i < 10; i++)
                for (int j = 1; j < 6; j++)
                {
                    if (rand.Next(5) != 0)//роже легко много не может быть
                    {
                        bloks.Add(new blok(spriteBlok, i * 70, j * 100 - 10));
                        floor.Add(new Rectangle(i * 70, j * 100 - 10, 70, 2));
                    }
                }
            // /////////пола мы создаем здесь(заполняем)///метод requestDistance только выбирает
        }
        private void sortingJettons()
        {
            List<int> numer = new List<int>();
            int numderr = 0;/////номер положения в массиве хранимого
            int result = -10;///результат отсутствия результата

            // Selection sort by score, best first. With >= the last of equal scores wins, and
            // every score must be above -10 to be picked.
            while (numer.Count < jettons.Count)
            {
                for (int j = 0; j < jettons.Count; j++)
                {
                    bool member = true;/////для исключения участия в сравнянии шишки участвовавшие уже
                    foreach (int i in numer)
                    {
                        if (i == j)
                        {
                            member = false;
                            break;
                        }
                    }
                    if (jettons[j].selfOchki() >= result && member)
                    {
                        numderr = j;
                        result = jettons[j].selfOchki();
                    }
                }
                numer.Add(numderr);///запоминаем занятые делали уже шишки
                numderr = 0;
                result = -10;
            }
            /////присваивание
            for (int i = 0; i < numer.Count; i++)
                jettons[numer[i]].setNumder(i);
            //////последняя работа (убиоает не полистых левa и правд  фишек в начале четвертого раунда
            if (!isTrener & jettons.Count > 4 && isCountRaound == 2)
            {
                while (jettons.Count > 4)
                {
                    for (int i = 0; i < jettons.Count; i++)
                        if (jettons[i].selfNumder() > 3)
                        {
                            jettons.RemoveAt(i);
                            break;
                        }
                }
                foreach (jetton i in jettons)
                {
                    i.clearBunus();
                }
            }
        }
        private void aktivJetton(jetton obdgect)
        {
            // Clicking a token turns it on with a colour from the stack, or turns it off and gives
            // its colour back; with an empty stack, an inactive token stays off.
            if (!obdgect.selfActive() && colors.Count > 0)////если он не активирован и стек цветов не пуст
            { obdgect.setActiveAndColor(true, colors.Pop()); }///присвоить цвет
            else
                if (obdgect.selfActive())
            {
                colors.Push(obdgect.selfColor());///вернули елемен цвета в stdk, если отключаем
                obdgect.setActiveAndColor(false, Color.White);/////неактивен создать цвет запрет на рисование пушки
            }
        }
        private void addShot(shot obdgekt)
        {
            shots.Add(obdgekt);
        }
        private void addBody(body obdgect)
        {
            obdgect.addShot = new body.delegatAddShot(addShot);/////делкгатам присвоим
            obdgect.requestDistance = new body.delegatRequestDistance(requestDistance);
            obdgect.setFloor(this.floor);
            bodys.Add(obdgect);/////добавим в список боди
        }
        public void addJetton(jetton obdgect)
        {
            // A second token with the same name is not added; a token named "тренер" turns on
            // trainer mode.
            foreach (jetton i in jettons)
            {
                if (obdgect.selfName() == i.selfName())
                    return;
            }
            if (obdgect.selfName() == "тренер") isTrener = true;
            obdgect.klikJetton = new jetton.delegateKlicJetton(aktivJetton);///присваивание делагаты для объекта нажатие
            obdgect.addBody = new jetton.delegetAddBody(addBody);///добавления боди в список боди
            obdgect.deleteBody = new jetton.delegetAddBody(deleteBody);///удаление из списка боди
            obdgect.setNumder(jettons.Count);
            jettons.Add(obdgect);
        }
        public void deleteJetton()
        {
            isTrener = false;
            jettons.Clear();
            bodys.Clear();
            shots.Clear();
        }
        /// <summary>
        /// Removes at most one dead shot per frame.
        /// </summary>
        private void deleteShot()
        {
            for (int i = 0; i < shots.Count; i++)
                if (shots[i].isLife() == false)
                {
                    shots.RemoveAt(i);
                    return;
                }
        }
        private void deleteBody(body obdgect)
        {
            bodys.Remove(obdgect);
        }
    }
}
