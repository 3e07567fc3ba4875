/*
 * Serializable data holder with one string field: a user id.
 */
using System;

[Serializable]
    public class GetTransactionData
    {
        public string userId;
    }
