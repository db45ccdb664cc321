using System;
namespace Teltatro
{
    public class JInput
    {
        public const int m_BuffTime = 4000;// In milisegundos
        public const int m_nKeys = 265;

        public bool[] m_Keys = new bool[m_nKeys];
        private DateTime[] m_Buff = new DateTime[m_nKeys];

        public JInput()
        {
            // Inicialización das teclas
            for (int i = 0; i < m_nKeys; i++)
                m_Keys[i] = false;
            DateTime Now = DateTime.Now;
            for (int i = 0; i < m_nKeys; i++)
            {
                m_Buff[i] = Now;
            }
        }

        public bool KeyIsDown(System.Windows.Forms.Keys key)
        {
            if (key == System.Windows.Forms.Keys.None)
                return false;
            else
            {
                int idx = (int)key;
                bool ret = m_Keys[idx];
                if (ret)
                    m_Buff[idx] = DateTime.Now;

                return ret;
            }
        }

        public bool KeyIsDownBuffered(System.Windows.Forms.Keys key)
        {
            if (key == System.Windows.Forms.Keys.None)
                return false;
            else
            {
                int idx = (int)key;
                bool ret = m_Keys[idx];
                if (ret)// Se non está preionado co cal non volta pulsar e non ten sentido comprobar o timeer
                {
                    if ((DateTime.Now - m_Buff[idx]).TotalMilliseconds < m_BuffTime)
                    {
                        ret = false;
                    }
                    if (ret)
                        m_Buff[idx] = DateTime.Now;
                }
                return ret; // Tecla baixa e validación da tecla baixa.
            }
        }

        public bool KeyIsDownBuffered(System.Windows.Forms.Keys key, int BufferTimer)
        {
            int idx = (int)key;
            bool ret = m_Keys[idx];
            if (ret)// Se non está preionado co cal non volta pulsar e non ten sentido comprobar o timeer
            {
                if ((DateTime.Now - m_Buff[idx]).TotalMilliseconds < BufferTimer)
                {
                    ret = false;
                }
                if (ret)
                    m_Buff[idx] = DateTime.Now;
            }
            return ret; // Tecla baixa e validación da tecla baixa.
        }
    }
}
