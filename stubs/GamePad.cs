// Stand-in for the Xbox 360 controller (Microsoft.Xna.Framework.Input.GamePad, shadowing MonoGame's): the keyboard plays pad One.
namespace Microsoft.Xna.Framework.Input
{
    /// <summary>
    /// Pad One is the keyboard, always connected; pads Two to Four are disconnected.
    /// Escape and F6 are left to the game.
    /// </summary>
    public static class GamePad
    {
        // Teclas que hacen de botones, en el mismo orden que los botones
        private static readonly Keys[] teclas = { Keys.Enter, Keys.Back, Keys.A, Keys.B, Keys.X, Keys.Y, Keys.Q, Keys.E };
        private static readonly Buttons[] botones = { Buttons.Start, Buttons.Back, Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.LeftShoulder, Buttons.RightShoulder };

        private static GamePadState? estadoDePrueba = null;
        private static float motorIzquierdo = 0f;
        private static float motorDerecho = 0f;

        /// <summary>Test-only: when set, GetState(PlayerIndex.One) returns this state instead of the keyboard's.</summary>
        internal static GamePadState? EstadoDePrueba
        {
            get { return estadoDePrueba; }
            set { estadoDePrueba = value; }
        }

        /// <summary>Test-only: the left (low-frequency) motor of the last SetVibration.</summary>
        internal static float MotorIzquierdo { get { return motorIzquierdo; } }

        /// <summary>Test-only: the right (high-frequency) motor of the last SetVibration.</summary>
        internal static float MotorDerecho { get { return motorDerecho; } }

        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            if (playerIndex != PlayerIndex.One)
            {
                return new GamePadState();
            }
            if (estadoDePrueba.HasValue)
            {
                return estadoDePrueba.Value;
            }
            return EstadoDelTeclado(Keyboard.GetState());
        }

        /// <summary>Records the motors' values; there is no pad to shake.</summary>
        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            motorIzquierdo = leftMotor;
            motorDerecho = rightMotor;
            return true;
        }

        /// <summary>Builds a connected pad state from the keys held down.</summary>
        private static GamePadState EstadoDelTeclado(KeyboardState teclado)
        {
            bool arriba = teclado.IsKeyDown(Keys.Up);
            bool abajo = teclado.IsKeyDown(Keys.Down);
            bool izquierda = teclado.IsKeyDown(Keys.Left);
            bool derecha = teclado.IsKeyDown(Keys.Right);

            // Media inclinación anda; con LeftShift, inclinación completa corre
            float empuje = teclado.IsKeyDown(Keys.LeftShift) ? 1f : 0.5f;
            Vector2 stickIzquierdo = Vector2.Zero;
            if (arriba) { stickIzquierdo.Y += empuje; }
            if (abajo) { stickIzquierdo.Y -= empuje; }
            if (izquierda) { stickIzquierdo.X -= empuje; }
            if (derecha) { stickIzquierdo.X += empuje; }

            Vector2 stickDerecho = Vector2.Zero;
            if (teclado.IsKeyDown(Keys.PageUp)) { stickDerecho.Y += 1f; }
            if (teclado.IsKeyDown(Keys.PageDown)) { stickDerecho.Y -= 1f; }

            Buttons pulsados = (Buttons)0;
            for (int i = 0; i < teclas.Length; i++)
            {
                if (teclado.IsKeyDown(teclas[i]))
                {
                    pulsados |= botones[i];
                }
            }

            return new GamePadState(
                new GamePadThumbSticks(stickIzquierdo, stickDerecho),
                new GamePadTriggers(teclado.IsKeyDown(Keys.Z) ? 1f : 0f, teclado.IsKeyDown(Keys.C) ? 1f : 0f),
                new GamePadButtons(pulsados),
                new GamePadDPad(Estado(arriba), Estado(abajo), Estado(izquierda), Estado(derecha)));
        }

        private static ButtonState Estado(bool pulsado)
        {
            return pulsado ? ButtonState.Pressed : ButtonState.Released;
        }
    }
}
