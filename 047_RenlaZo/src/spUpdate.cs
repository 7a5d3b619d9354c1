/*
 * Builds a batch that fills a table-typed variable with one row and runs a stored procedure on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenlaZo
{
    public static class spUpdate
    {

        /// <summary>
        /// Values are inserted as written, so text must carry its own quotes; a=1 and b='x' give
        /// (a,b) values ( 1,'x' ), followed by exec with the current user id.
        /// </summary>
        public static string GetQuery(List<DbColumn> input, string procedureName, string typeName)
        {
            var qry = @"declare @inputVar " + typeName + ";";
            qry += @"insert into @inputVar ";
            var columns = String.Join(",", input.Select(r => r.colName));
            qry += $@" ({columns}) values (  ";
            var values = String.Join(",", input.Select(r => r.colValue));
            qry += $@"{values} ) ; exec {procedureName} @inputVar," + userClass.userID;
            return qry;
        }

    }

    public class DbColumn
    {
        public string colName;
        public string colValue;
    }
}
