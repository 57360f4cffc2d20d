/*
 * Supplies new random GUIDs, which MessageBase uses to give each message its identifier.
 */
using System;

namespace Dalsalia.GTCore
{
    /// <summary>Uuid助手
    /// </summary>
    public static class UuidHelper
    {
        /// <summary>新的Uuid
        /// </summary>
        public static Guid NewUuid()
        {
            return Guid.NewGuid();
        }
    }
}
