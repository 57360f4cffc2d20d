/*
 * Exercises Dalsalia.Data's Model and ModelBuffersManager through xUnit. Goods carries the
 * attributes whose effects the tests check: defaults, validation, edit snapshots and reports.
 * Named and BadDefault cover a property that may be null and a default that does not fit its type.
 * ModelBuffersManager keeps its registrations for the whole test process, so Buffers registers the
 * loader and the buffer names once, in its static constructor, which runs the first time any
 * Buffers member is touched. Loader counts loads per name, so a test can see whether a read reused
 * a buffer or went back to the loader.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalsalia.Data;
using Dalsalia.Data.Attributes;
using Dalsalia.Data.Buffers;
using Dalsalia.Data.SQL;
using Dalsalia.GTResult;
using Xunit;

namespace Dalsalia.Tests
{
    public class DataTests
    {
        [ModelData(TableName = "T_Goods")]
        public class Goods : Model
        {
            public Goods() { }
            /// <summary>
            /// Passing true fills the attribute defaults and a new Guid Id, as
            /// Constructor_SetsDefaultsFromAttributes checks; the parameterless constructor leaves
            /// Code null.
            /// </summary>
            public Goods(bool auto) : base(auto) { }

            [ModelPropertyCommon(ChinaName = "编号")]
            [ModelPropertyData(IsPrimaryKey = true)]
            public Guid Id { get; set; }

            /// <summary>
            /// DataLength 10 and IsAllowNull false are the rules behind the 超出限制, NULL and 不可为空
            /// cases in DataValidate_ChecksStrings.
            /// </summary>
            [ModelPropertyCommon(ChinaName = "代码")]
            [ModelPropertyData(DataLength = 10, IsAllowNull = false, DefaultValue = "A")]
            public string Code { get; set; }

            [ModelPropertyCommon(ChinaName = "价格")]
            [ModelPropertyData(DefaultValue = 5)]
            public decimal Price { get; set; }

            [ModelPropertyCommon(ChinaName = "备注")]
            [ModelPropertyData]
            public object Memo { get; set; }

            /// <summary>
            /// Edits to Sys4Version make the model dirty and are undone by DataEditCancel, but
            /// neither DataEditReport nor DataInfoReport lists this property.
            /// </summary>
            [ModelPropertyCommon(ChinaName = "版本")]
            [ModelPropertyData]
            public int Sys4Version { get; set; }

            /// <summary>
            /// Note has no ModelPropertyData, so it gets no default and DataInfoReport leaves it
            /// out.
            /// </summary>
            public string Note { get; set; }
        }

        /// <summary>
        /// Name sets no IsAllowNull, and a Named with a null Name passes DataValidate.
        /// </summary>
        public class Named : Model
        {
            [ModelPropertyCommon(ChinaName = "名称")]
            [ModelPropertyData]
            public string Name { get; set; }
        }

        public class BadDefault : Model
        {
            public BadDefault() : base(true) { }

            /// <summary>
            /// The string default x cannot become an int, so constructing BadDefault with defaults
            /// on throws an Exception whose message names Count.
            /// </summary>
            [ModelPropertyData(DefaultValue = "x")]
            public int Count { get; set; }
        }

        // The calling program's loader: hands out fresh models on every load and counts the loads.
        public class Loader : ModelBuffersLoader
        {
            /// <summary>
            /// Counts per model full name, so a test can tell a reused buffer from a new call to
            /// the loader.
            /// </summary>
            public readonly Dictionary<string, int> Loads = new Dictionary<string, int>();

            public override ArrayList LoadBuffers(string modelFullName, SQLWhereCondition wc, SQLOrderByCondition oc)
            {
                Loads[modelFullName] = LoadCount(modelFullName) + 1;
                // Returning null for the Empty name is not kept as a buffer:
                // Buffers_GetterErrorPaths counts four loads for four reads.
                if (modelFullName == Buffers.Empty) return null;
                // A new list on every load, holding a second A1 at price 4 and a null Code at
                // price 5. A Code-keyed buffer ends up with three entries, and A1 keeps price 1;
                // the ordered buffer returns all five, in this order.
                return new ArrayList { G("A1", 1), G("A2", 2), G("B1", 3), G("A1", 4), G(null, 5) };
            }

            public int LoadCount(string name) { int n; return Loads.TryGetValue(name, out n) ? n : 0; }

            static Goods G(string code, decimal price) { return new Goods { Code = code, Price = price }; }
        }

        // ModelBuffersManager is process-wide: the loader and configs are registered here once.
        static class Buffers
        {
            public static readonly string Keyed = "Goods.Keyed", Ordered = "Goods.Ordered", Cleared = "Goods.Cleared", Empty = "Goods.Empty", Custom = "Goods.Custom";
            public static readonly Loader L = new Loader();
            public static readonly Result BeforeLoader, FirstLoader, SecondLoader;

            /// <summary>
            /// Order matters here. The first Keyed registration comes before any loader and fails.
            /// The first loader succeeds and a second one is refused. Keyed is then registered
            /// again in the loop, and this time it succeeds. The Result fields keep these outcomes
            /// for Buffers_RegistrationRulesAndErrors.
            /// </summary>
            static Buffers()
            {
                BeforeLoader = ModelBuffersManager.RegistBufferConfig(new ModelBufferConfig4Hashtable(Keyed, "Code", null, null));
                FirstLoader = ModelBuffersManager.RegistBufferLoader(L);
                SecondLoader = ModelBuffersManager.RegistBufferLoader(new Loader());
                foreach (var name in new[] { Keyed, Cleared, Empty })
                    ModelBuffersManager.RegistBufferConfig(new ModelBufferConfig4Hashtable(name, "Code", null, null));
                // Only Ordered has an order condition, and its GetObjects returns the loader's
                // whole list rather than the three keyed entries.
                ModelBuffersManager.RegistBufferConfig(new ModelBufferConfig4Hashtable(Ordered, "Code", null, new SQLOrderByCondition()));
                // Buffers_GetterErrorPaths expects every getter on this custom name to throw.
                ModelBuffersManager.RegistBufferConfig(new ModelBufferConfig4Custom(Custom));
            }
        }

        [Fact]
        public void Constructor_SetsDefaultsFromAttributes()
        {
            var g = new Goods(true);
            Assert.Equal("A", g.Code);
            Assert.Equal(5m, g.Price);
            Assert.NotEqual(Guid.Empty, g.Id);
            Assert.Null(g.Note);
            Assert.Null(new Goods().Code);
        }

        [Fact]
        public void EditSnapshot_ReportsCancelsAndKeeps()
        {
            var g = new Goods(true);
            g.DataEditBegin();
            // IsNew is changed after the snapshot is taken, and the test expects it to still be
            // false after DataEditCancel.
            g.IsNew = false;
            Assert.False(g.IsDirty);
            Assert.Equal(string.Empty, g.DataEditReport());

            // The report names Code by its ChinaName and gives the old and new values; the
            // Sys4Version change makes the model dirty but does not appear in the report.
            g.Code = "B";
            g.Sys4Version = 2;
            Assert.True(g.IsDirty);
            Assert.True(g.DataHasChanged("Code"));
            Assert.False(g.DataHasChanged("Price"));
            Assert.Equal("A", g.DataCached("Code"));
            var report = g.DataEditReport();
            Assert.Contains("【代码】", report);
            Assert.Contains("（原值）：A", report);
            Assert.Contains("（现值）：B", report);
            Assert.DoesNotContain("版本", report);

            g.DataEditCancel();
            Assert.Equal("A", g.Code);
            Assert.Equal(0, g.Sys4Version);
            Assert.False(g.IsNew);
            Assert.False(g.IsDirty);

            // DataEditEnd keeps the new value and clears IsDirty, whereas DataEditCancel above
            // puts the snapshot back.
            g.DataEditBegin();
            g.Code = "C";
            g.DataEditEnd();
            Assert.Equal("C", g.Code);
            Assert.False(g.IsDirty);
        }

        [Fact]
        public void EditSnapshot_SecondBeginKeepsFirstAndNullEqualsDBNull()
        {
            var g = new Goods(true);
            g.DataEditBegin();
            g.Code = "B";
            // This second DataEditBegin does not retake the snapshot, so the cancel below restores
            // A, not B.
            g.DataEditBegin();
            // Replacing null with DBNull.Value does not count as a change.
            g.Memo = DBNull.Value;
            Assert.False(g.DataHasChanged("Memo"));
            g.DataEditCancel();
            Assert.Equal("A", g.Code);
        }

        [Theory]
        [InlineData("A", null, null)]
        [InlineData(null, null, "NULL")]
        [InlineData("12345678901", null, "超出限制")]
        [InlineData("1234567890", null, null)]
        [InlineData("", null, "不可为空")]
        [InlineData(null, "Price", null)]
        [InlineData(null, "Code", "NULL")]
        public void DataValidate_ChecksStrings(string code, string property, string error)
        {
            // Given a property, only that one is checked: with Price, a null Code passes. With
            // null, Code is still checked. "12345678901" has 11 chars against DataLength 10 and
            // fails; the 10-char value passes.
            var r = new Goods(true) { Code = code }.DataValidate(property);
            if (error == null)
            {
                // Success returns the shared Results.Succeed instance, which is why Assert.Same is
                // used.
                Assert.Same(Results.Succeed, r);
                return;
            }
            // Every failing case, the length one included, expects PROPERTY_NOTDBNULL and Code's
            // ChinaName as the title.
            Assert.False(r.Succeed);
            Assert.Equal(ErrorType.PROPERTY_NOTDBNULL, r.ErrorType);
            Assert.Equal("代码", r.ErrorTitle);
            Assert.Contains(error, r.ErrorExplanation);
        }

        [Fact]
        public void DataValidate_NullPassesWhereAllowed()
        {
            Assert.Same(Results.Succeed, new Named().DataValidate(null));
        }

        [Fact]
        public void DataInfoReport_ListsDataPropertiesAndCutsLongValues()
        {
            var g = new Goods(true) { Code = "ABCDEFGHIJKL", Note = "n" };
            // With 5, longer values are cut. ABCDEFGHIJKL has 12 chars, so it becomes ABCDE plus a
            // note that 7 were left out. The Guid is cut the same way, and the null Memo is not
            // listed. Passing 0 shows the full value.
            var report = g.DataInfoReport(5);
            Assert.Contains("【代码】=ABCDE<更多...（省略7字）>", report);
            Assert.Contains("【价格】=5", report);
            Assert.Contains("【编号】=" + g.Id.ToString().Substring(0, 5), report);
            Assert.DoesNotContain("版本", report);
            Assert.DoesNotContain("备注", report);
            Assert.DoesNotContain("=n", report);
            Assert.Contains("【代码】=ABCDEFGHIJKL", g.DataInfoReport(0));
        }

        [Fact]
        public void Constructor_BadDefaultNamesTheProperty()
        {
            var ex = Assert.Throws<Exception>(() => new BadDefault());
            Assert.Contains("Count", ex.Message);
        }

        [Fact]
        public void OrderBy_ToSqlString()
        {
            var oc = new SQLOrderByCondition();
            Assert.Equal("(SELECT 0)", oc.ToSqlString());
            oc.AppendCondition("Name", SQLOrderByCondition.SortOrder.Ascending);
            oc.AppendCondition("Amount", SQLOrderByCondition.SortOrder.Descending);
            oc.AppendCondition("(1+1)", SQLOrderByCondition.SortOrder.Descending);
            oc.AppendCondition("[Code]", SQLOrderByCondition.SortOrder.Ascending);
            // Plain names get brackets, while (1+1) and [Code] stay as given; an empty or cleared
            // condition gives (SELECT 0).
            Assert.Equal("[Name] ASC,[Amount] DESC,(1+1) DESC,[Code] ASC", oc.ToSqlString());
            oc.Clear();
            Assert.Equal("(SELECT 0)", oc.ToSqlString());
        }

        [Fact]
        public void Buffers_RegistrationRulesAndErrors()
        {
            // These Results come from the Buffers static constructor: the config registered before
            // any loader, the first loader and the refused second one.
            Assert.False(Buffers.BeforeLoader.Succeed);
            Assert.Contains("最先注册缓存加载器", Buffers.BeforeLoader.ErrorExplanation);
            Assert.True(Buffers.FirstLoader.Succeed);
            Assert.Contains("不可重复配置", Buffers.SecondLoader.ErrorExplanation);
            // A plain ModelBufferConfig is refused, and so is a second registration of the Keyed
            // name.
            Assert.Contains("不可是", ModelBuffersManager.RegistBufferConfig(new ModelBufferConfig("Goods.Plain")).ErrorExplanation);
            Assert.Contains("不可重复注册", ModelBuffersManager.RegistBufferConfig(new ModelBufferConfig4Hashtable(Buffers.Keyed, "Code", null, null)).ErrorExplanation);

            // The Guid keeps this name unique within the process. The registration with an empty
            // key property is refused and leaves the name free, so the retry with Code succeeds.
            var keyless = "Goods.Keyless." + Guid.NewGuid();
            Assert.Contains("Property4HashKey", ModelBuffersManager.RegistBufferConfig(new ModelBufferConfig4Hashtable(keyless, "", null, null)).ErrorExplanation);
            Assert.True(ModelBuffersManager.RegistBufferConfig(new ModelBufferConfig4Hashtable(keyless, "Code", null, null)).Succeed);
            Assert.True(ModelBuffersManager.IsWorking);
        }

        [Fact]
        public void Buffers_GetObjectAndGetObjectsLoadOnFirstUse()
        {
            var k = Buffers.Keyed;
            Assert.Equal(0, Buffers.L.LoadCount(k));
            // The lookup goes by Code: A1 gives the first A1 entry (price 1), and Z gives null.
            Assert.Equal(1m, ((Goods)ModelBuffersManager.GetObject(k, "A1")).Price);
            Assert.Null(ModelBuffersManager.GetObject(k, "Z"));
            Assert.Equal(3, ModelBuffersManager.GetObjects(k).Count);
            Assert.Equal(new[] { 2m }, ModelBuffersManager.GetObjects(k, "Code", "A2").Cast<Goods>().Select(g => g.Price));
            // With the fourth argument 1, the value A matches both A1 and A2. Their order is not
            // asserted, so the prices are sorted before comparing.
            Assert.Equal(new[] { 1m, 2m }, ModelBuffersManager.GetObjects(k, "Code", "A", 1).Cast<Goods>().Select(g => g.Price).OrderBy(p => p));
            Assert.Equal(1, Buffers.L.LoadCount(k));
        }

        [Fact]
        public void Buffers_WithOrderConditionAllListIsLoadersList()
        {
            Assert.Equal(new[] { 1m, 2m, 3m, 4m, 5m }, ModelBuffersManager.GetObjects(Buffers.Ordered).Cast<Goods>().Select(g => g.Price));
        }

        [Fact]
        public void Buffers_ClearBuffersReloadsOnNextReadAndRaisesEvent()
        {
            var c = Buffers.Cleared;
            var before = ModelBuffersManager.GetObject(c, "A1");
            var filtered = ModelBuffersManager.GetObjects(c, "Code", "A", 1);
            int loads = Buffers.L.LoadCount(c);
            // The same filtered read returns the same list instance; after the clear below it no
            // longer does.
            Assert.Same(filtered, ModelBuffersManager.GetObjects(c, "Code", "A", 1));

            var cleared = new List<string>();
            EventHandler<ModelBuffer4ClearBuffersEventArgs> h = (s, e) => cleared.Add(e.ModelFullName);
            ModelBuffersManager.OnDbModelBufferManage4ClearBuffers += h;
            // The unregistered name throws nothing and raises no event, so only c reaches the
            // handler.
            try { ModelBuffersManager.ClearBuffers(new ArrayList { c, "Goods.NotRegistered" }); }
            finally { ModelBuffersManager.OnDbModelBufferManage4ClearBuffers -= h; }

            Assert.Equal(new[] { c }, cleared);
            // ClearBuffers itself does not load. The next GetObject reloads once and returns new
            // instances, and the filtered read after it uses that same load.
            Assert.Equal(loads, Buffers.L.LoadCount(c));
            Assert.NotSame(before, ModelBuffersManager.GetObject(c, "A1"));
            Assert.NotSame(filtered, ModelBuffersManager.GetObjects(c, "Code", "A", 1));
            Assert.Equal(loads + 1, Buffers.L.LoadCount(c));
        }

        [Fact]
        public void Buffers_GetterErrorPaths()
        {
            // An unregistered name gives null. On a registered name, a value with no match, a null
            // value, or A with mode 2 gives an empty list.
            Assert.Null(ModelBuffersManager.GetObject("Goods.NotRegistered", "A1"));
            Assert.Null(ModelBuffersManager.GetObjects("Goods.NotRegistered", "Code", "A"));
            Assert.Empty(ModelBuffersManager.GetObjects(Buffers.Keyed, "Code", "A", 2));
            Assert.Empty(ModelBuffersManager.GetObjects(Buffers.Keyed, "Code", null));

            int loads = Buffers.L.LoadCount(Buffers.Empty);
            // The loader returns null for Empty and that null is not kept, so each of these four
            // reads calls the loader again. The unfiltered reads give null and the filtered ones
            // give empty lists.
            Assert.Null(ModelBuffersManager.GetObject(Buffers.Empty, "A1"));
            Assert.Null(ModelBuffersManager.GetObjects(Buffers.Empty));
            Assert.Empty(ModelBuffersManager.GetObjects(Buffers.Empty, "Code", "A1"));
            Assert.Empty(ModelBuffersManager.GetObjects(Buffers.Empty, "Code", "A1"));
            Assert.Equal(loads + 4, Buffers.L.LoadCount(Buffers.Empty));

            // GetObject and both GetObjects forms throw for the name registered with
            // ModelBufferConfig4Custom.
            Assert.Throws<Exception>(() => ModelBuffersManager.GetObject(Buffers.Custom, "A1"));
            Assert.Throws<Exception>(() => ModelBuffersManager.GetObjects(Buffers.Custom));
            Assert.Throws<Exception>(() => ModelBuffersManager.GetObjects(Buffers.Custom, "Code", "A"));
        }
    }
}
