// Stand-in for Z.EntityFramework.Extensions and Z.BulkOperations (bulk insert, update, delete
// and save for EF Core). There is no licence here: LicenseManager keeps what it is given and
// ValidateLicense always refuses. The bulk operations do their work through EF Core on a
// context of their own, so value converters apply and the caller's context tracks nothing new;
// as in the library, they join the transaction the caller's context has begun.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage;
using Z.BulkOperations;

namespace Z.BulkOperations
{
    public enum ProviderType
    {
        SqlServer,
        MySql,
        PostgreSql,
        Oracle,
        SQLite
    }

    /// <summary>The options the callers set on a bulk operation.</summary>
    public class BulkOperation<T>
    {
        /// <summary>The table to write; only the entity's own table is supported.</summary>
        public string Table { get; set; }
        public int BatchSize { get; set; }
        /// <summary>Seconds a command may run; 0 is no limit.</summary>
        public int BulkCopyTimeout { get; set; }
        /// <summary>Keeps the keys the entities carry instead of letting the database make them.</summary>
        public bool InsertKeepIdentity { get; set; }
        public TextWriter LogWriter { get; set; }
        public bool UseCustomColumnList { get; set; }
        public List<string> CustomColumnList { get; set; }
    }
}

namespace Z.EntityFramework.Extensions
{
    public static class LicenseManager
    {
        private static readonly Dictionary<string, string> licenses = new Dictionary<string, string>();

        public static void AddLicense(string licenseName, string licenseKey)
        {
            lock (licenses)
            {
                licenses[licenseName] = licenseKey;
            }
        }

        /// <summary>No licence can be checked here, so the answer is always no, with the reason.</summary>
        public static bool ValidateLicense(out string licenseErrorMessage, ProviderType providerType)
        {
            licenseErrorMessage = "The licence for the " + providerType + " provider is not valid: no licence server is available.";
            return false;
        }
    }
}

public static class BulkOperationExtensions
{
    public static void BulkInsert<T>(this DbContext context, IEnumerable<T> entities, Action<BulkOperation<T>> options = null) where T : class
    {
        var operation = Configure(options);
        var list = entities.ToList();
        using (var db = Open(context, operation))
        {
            var entityType = db.Model.FindEntityType(typeof(T));
            CheckTable(entityType, operation);
            if (operation.UseCustomColumnList)
            {
                InsertColumns(db, entityType, list, operation);
                return;
            }
            foreach (var batch in Batches(list, operation.BatchSize))
            {
                foreach (var entity in batch)
                {
                    var entry = db.Entry(entity);
                    if (!operation.InsertKeepIdentity)
                    {
                        foreach (var key in entityType.FindPrimaryKey().Properties.Where(p => p.ValueGenerated == ValueGenerated.OnAdd))
                        {
                            entry.Property(key.Name).CurrentValue = Activator.CreateInstance(key.ClrType);
                        }
                    }
                    entry.State = EntityState.Added;
                }
                operation.LogWriter?.WriteLine("INSERT " + batch.Count + " rows into " + entityType.GetTableName());
                db.SaveChanges();
                db.ChangeTracker.Clear();
            }
        }
    }

    public static Task BulkInsertAsync<T>(this DbContext context, IEnumerable<T> entities, Action<BulkOperation<T>> options = null, CancellationToken cancellationToken = default) where T : class
    {
        return Task.Run(() => BulkInsert(context, entities, options), cancellationToken);
    }

    public static void BulkUpdate<T>(this DbContext context, IEnumerable<T> entities, Action<BulkOperation<T>> options = null) where T : class
    {
        var operation = Configure(options);
        using (var db = Open(context, operation))
        {
            CheckTable(db.Model.FindEntityType(typeof(T)), operation);
            foreach (var batch in Batches(entities.ToList(), operation.BatchSize))
            {
                foreach (var entity in batch)
                {
                    db.Entry(entity).State = EntityState.Modified;
                }
                db.SaveChanges();
                db.ChangeTracker.Clear();
            }
        }
    }

    /// <summary>Deletes the rows with the entities' keys; a row that is already gone is no error.</summary>
    public static void BulkDelete<T>(this DbContext context, IEnumerable<T> entities, Action<BulkOperation<T>> options = null) where T : class
    {
        var operation = Configure(options);
        var list = entities.ToList();
        using (var db = Open(context, operation))
        {
            var entityType = db.Model.FindEntityType(typeof(T));
            CheckTable(entityType, operation);
            var table = StoreObjectIdentifier.Table(entityType.GetTableName(), entityType.GetSchema());
            var keys = entityType.FindPrimaryKey().Properties;
            var sql = "DELETE FROM `" + entityType.GetTableName() + "` WHERE "
                + string.Join(" AND ", keys.Select((k, i) => "`" + k.GetColumnName(table) + "` = {" + i + "}"));
            foreach (var entity in list)
            {
                var values = keys.Select(k => ToProvider(k, k.PropertyInfo.GetValue(entity))).ToArray();
                db.Database.ExecuteSqlRaw(sql, values);
            }
        }
    }

    public static void BulkDelete<T>(this DbSet<T> set, IEnumerable<T> entities) where T : class
    {
        set.GetService<ICurrentDbContext>().Context.BulkDelete(entities);
    }

    public static void BulkSaveChanges(this DbContext context)
    {
        context.SaveChanges();
    }

    private static BulkOperation<T> Configure<T>(Action<BulkOperation<T>> options)
    {
        var operation = new BulkOperation<T>();
        options?.Invoke(operation);
        return operation;
    }

    /// <summary>
    /// A context of the caller's type, on the same connection string, or in the caller's
    /// transaction on its connection when it has begun one.
    /// </summary>
    private static DbContext Open<T>(DbContext context, BulkOperation<T> operation)
    {
        var db = (DbContext)Activator.CreateInstance(context.GetType());
        db.ChangeTracker.AutoDetectChangesEnabled = false;
        var transaction = context.Database.CurrentTransaction;
        if (transaction != null)
        {
            db.Database.SetDbConnection(context.Database.GetDbConnection());
            db.Database.UseTransaction(transaction.GetDbTransaction());
        }
        if (operation.BulkCopyTimeout > 0)
        {
            db.Database.SetCommandTimeout(operation.BulkCopyTimeout);
        }
        return db;
    }

    private static void CheckTable<T>(IEntityType entityType, BulkOperation<T> operation)
    {
        if (operation.Table != null && !string.Equals(operation.Table, entityType.GetTableName(), StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidOperationException("Table '" + operation.Table + "' is not the table of " + typeof(T).Name + " (" + entityType.GetTableName() + ").");
        }
    }

    private static IEnumerable<List<T>> Batches<T>(List<T> list, int size)
    {
        if (size <= 0) size = list.Count == 0 ? 1 : list.Count;
        for (int i = 0; i < list.Count; i += size)
        {
            yield return list.GetRange(i, Math.Min(size, list.Count - i));
        }
    }

    private static object ToProvider(IProperty property, object value)
    {
        var converter = property.GetValueConverter();
        return converter == null ? value : converter.ConvertToProvider(value);
    }

    /// <summary>Inserts only the named columns; a name that is no column of the entity fails the insert.</summary>
    private static void InsertColumns<T>(DbContext db, IEntityType entityType, List<T> list, BulkOperation<T> operation)
    {
        var table = StoreObjectIdentifier.Table(entityType.GetTableName(), entityType.GetSchema());
        var columns = operation.CustomColumnList.Select(name =>
            entityType.GetProperties().FirstOrDefault(p => string.Equals(p.GetColumnName(table), name, StringComparison.OrdinalIgnoreCase))
            ?? throw new InvalidOperationException("Column '" + name + "' is not a column of " + entityType.GetTableName() + ".")).ToList();
        var sql = "INSERT INTO `" + entityType.GetTableName() + "` (" + string.Join(", ", columns.Select(c => "`" + c.GetColumnName(table) + "`"))
            + ") VALUES (" + string.Join(", ", columns.Select((c, i) => "{" + i + "}")) + ")";
        operation.LogWriter?.WriteLine(sql);
        foreach (var entity in list)
        {
            db.Database.ExecuteSqlRaw(sql, columns.Select(c => ToProvider(c, c.PropertyInfo.GetValue(entity))).ToArray());
        }
    }
}
