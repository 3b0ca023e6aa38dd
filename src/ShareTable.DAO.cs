/*
 * Data access over one SQLite database. BaseDAO builds parameterized commands, maps rows to
 * objects by column name, and opens a connection and transaction on first use. DAOs built from
 * another DAO share that owner's connection and transaction, so their reads and writes commit
 * together through Save. Subclasses wrap fixed queries for codes and for the temporary
 * payee-detail rows keyed by entry year and number.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using DBModel;
using Mono.Data.Sqlite;

namespace ShareTable.DAO {
    public class BaseDAO : IDisposable {
        /// <summary>
        /// The instance that owns the connection and transaction: itself for a root, the root's
        /// owner for a sharing DAO.
        /// </summary>
        private readonly BaseDAO db;
        private SqliteConnection conn;
        private SqliteTransaction tran;

        public BaseDAO() {
            db = this;
        }

        public BaseDAO(BaseDAO dao) {
            // Copies dao.db rather than dao, so chains of sharing DAOs all resolve to one owner.
            db = dao.db;
        }

        public static BaseDAO CreateDao() {
            return new BaseDAO();
        }

        protected DataTable Select(string sql, params object[] args) {
            DataTable table = new DataTable();
            using (SqliteCommand cmd = Command(sql, args))
                new SqliteDataAdapter(cmd).Fill(table);
            return table;
        }

        protected List<T> Query<T>(string sql, params object[] args) where T : new() {
            List<T> list = new List<T>();
            foreach (DataRow row in Select(sql, args).Rows) {
                T item = new T();
                foreach (var p in typeof(T).GetProperties())
                    p.SetValue(item, Convert.ChangeType(row[p.Name], p.PropertyType));
                list.Add(item);
            }
            return list;
        }

        protected void Execute(string sql, params object[] args) {
            using (SqliteCommand cmd = Command(sql, args))
                cmd.ExecuteNonQuery();
        }

        private SqliteCommand Command(string sql, object[] args) {
            // The first command on the owner opens the connection and starts the transaction that
            // every later command joins.
            if (db.conn == null) {
                db.conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["DB"].ConnectionString);
                db.conn.Open();
                db.tran = db.conn.BeginTransaction();
            }
            SqliteCommand cmd = new SqliteCommand(sql, db.conn, db.tran);
            for (int i = 0; i < args.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, args[i]);
            return cmd;
        }

        public void Save() {
            // Requires an earlier command, since the transaction exists only after one; commits
            // the work of every DAO sharing this owner.
            db.tran.Commit();
        }

        public void Dispose() {
            // Only the owner has conn set, so disposing a sharing DAO leaves the shared connection
            // open.
            if (conn != null)
                conn.Dispose();
        }
    }

    public class codPlanCodeDAO : BaseDAO {
        public class codPlanCodeView {
            public string plnPlanCode { get; set; }
            public string plnPlanName { get; set; }
            public int plnLevel { get; set; }
            public int plnLevelEnd { get; set; }
        }

        public codPlanCodeDAO(BaseDAO dao) : base(dao) {
        }

        public List<codPlanCodeView> getList(short year) {
            return Query<codPlanCodeView>("SELECT * FROM codPlanCode WHERE plnYear = @p0 ORDER BY plnPlanCode", year);
        }
    }

    public class codActPayeeKindDAO : BaseDAO {
        public List<codActPayeeKind> getList() {
            try {
                // Uses its own connection, released in finally whether the read succeeds or
                // throws; nothing is committed.
                return Query<codActPayeeKind>("SELECT * FROM codActPayeeKind ORDER BY pekCode");
            }
            finally {
                Dispose();
            }
        }
    }

    public class codOutlayCodeDAO : BaseDAO {
        public class codOutlayCodeView {
            public string oulOutlayCode { get; set; }
            public string oulOutlayName { get; set; }
        }

        public codOutlayCodeDAO(BaseDAO dao) : base(dao) {
        }

        public List<codOutlayCodeView> getList2(short year, string code) {
            // Prefix match: code 02 matches every outlay code starting with 02, for the given
            // year.
            return Query<codOutlayCodeView>("SELECT * FROM codOutlayCode WHERE oulYear = @p0 AND oulOutlayCode LIKE @p1 || '%' ORDER BY oulOutlayCode", year, code);
        }
    }

    public class actPayeeDtlDAO : BaseDAO {
        public actPayeeDtlDAO(BaseDAO dao) : base(dao) {
        }

        public int getNewNo(int aceYear, int aceNo) {
            // Highest detail number plus one, or 1 for an entry without rows: existing 1 and 2
            // give 3.
            return Convert.ToInt32(Select("SELECT ifnull(max(nodNo), 0) + 1 FROM ZTempActPayeeDtl WHERE aceYear = @p0 AND aceNo = @p1", aceYear, aceNo).Rows[0][0]);
        }
    }

    public class ZTempActPayeeDtlSelectDAO : BaseDAO {
        public class ZTempActPayeeDtlSelectView {
            public string otdCode { get; set; }
            public string otdDate { get; set; }
            public string otdPayCode { get; set; }
            public string otdPayName { get; set; }
            public decimal otdAmount { get; set; }
        }

        public List<ZTempActPayeeDtlSelectView> get_List(int aceYear, int aceNo, Dictionary<string, string> values) {
            // Empty txtPayCode skips the code filter and empty txtPayName matches any name;
            // records already imported into this entry are left out. The dictionary must hold all
            // four text-box keys.
            return Query<ZTempActPayeeDtlSelectView>(@"SELECT * FROM OTData
WHERE otdDate BETWEEN @p2 AND @p3 AND (@p4 = '' OR otdPayCode = @p4) AND otdPayName LIKE '%' || @p5 || '%'
AND otdCode NOT IN (SELECT otdCode FROM ZTempActPayeeDtl WHERE aceYear = @p0 AND aceNo = @p1)
ORDER BY otdDate, otdCode", aceYear, aceNo, values["txtOTSDate"], values["txtOTEDate"], values["txtPayCode"], values["txtPayName"]);
        }

        public void InsertZTempActPayeeDtl(int aceYear, int aceNo, int nodNo, string plnPlanCode, string oulOutlayCode, string pekCode, string otdCode) {
            // Copies code, pay code, name and amount from the OTData row; with no row for otdCode
            // nothing is inserted. Values go in table column order, as no column list is given.
            Execute(@"INSERT INTO ZTempActPayeeDtl SELECT @p0, @p1, @p2, @p3, @p4, @p5, otdCode, otdPayCode, otdPayName, otdAmount FROM OTData WHERE otdCode = @p6", aceYear, aceNo, nodNo, plnPlanCode, oulOutlayCode, pekCode, otdCode);
        }

        public DataTable SelectActPayeeDtl(int aceYear, int aceNo) {
            return Select("SELECT * FROM ZTempActPayeeDtl WHERE aceYear = @p0 AND aceNo = @p1 ORDER BY nodNo", aceYear, aceNo);
        }
    }
}
