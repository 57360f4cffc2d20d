/*
 * Parameterless exception that the card read and write routines throw on any failure.
 */
using System;

namespace Dalsalia.Device.ICCard
{
    public class CardOperateException : Exception
    {
        public CardOperateException()
        {
        }
    }
}
