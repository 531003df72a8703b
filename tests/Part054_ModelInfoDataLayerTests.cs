/*
 * Tests the model-file data layer through ManagerFactory, which provides one manager per kind of
 * record. Model info written between BeginWrite and CommitWrite is read back by a second factory
 * on the same file. Field-to-page mappings lead to stored page content, and categories and
 * classification items are looked up by type name and code. Names match regardless of case. A
 * factory opened with its last argument true throws on writes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using PritaNor.Blaise.Data.DAL;
using PritaNor.Blaise.Meta.ModelInfo.DataLayer;
using Xunit;

namespace PritaNor.Blaise.Tests.Meta.ModelInfo.DataLayer
{
    public class Part054_ModelInfoDataLayerTests : IDisposable
    {
        readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public Part054_ModelInfoDataLayerTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { Directory.Delete(_dir, true); }

        [Fact]
        public void ModelInfoWrittenToANewModelFileIsReadBack()
        {
            string file = Path.Combine(_dir, "survey.bmix");
            var model = new ManagerFactory(file, false, false, false);
            // A path with no file behind it is reported as new.
            Assert.True(model.IsNew);
            var info = new PritaNor.Blaise.Meta.ModelInfo.DataLayer.ModelInfo { MetaXml = Encoding.UTF8.GetBytes("<meta/>"), Version = 7, SpecialBuild = "sb", LayoutXml = new byte[] { 1, 2 } };
            info.Languages.Add(new LanguageInfo { Name = "ENG", Content = "<language/>" });
            model.BeginWrite();
            model.ModelInfoManager.WriteModelInfo(info);
            model.CommitWrite();

            // A second factory reopens the file with its last flag true, so the values come from
            // the stored file and not from the writing instance.
            var read = new ManagerFactory(file, false, false, true).ModelInfoManager.ReadModelInfo();

            Assert.Equal("<meta/>", Encoding.UTF8.GetString(read.MetaXml));
            Assert.Equal("sb", read.SpecialBuild);
            Assert.Equal(new byte[] { 1, 2 }, read.LayoutXml);
            Assert.Equal("ENG", Assert.Single(read.Languages).Name);
            // A factory on a .blix file has no ModelInfoManager, and the property is null.
            Assert.Null(new ManagerFactory(Path.Combine(_dir, "lib.blix"), false, false, false).ModelInfoManager);
        }

        [Fact]
        public void PageOfAFieldIsFoundThroughTheFieldPageMapping()
        {
            var model = new ManagerFactory(Path.Combine(_dir, "pages.bmix"), false, false, false);
            // Pages and mappings are added without BeginWrite and CommitWrite and can be read at
            // once through the same factory.
            model.PageInfoManager.Add(new PageInfo { Id = 3, Content = new byte[] { 9, 8 } });
            model.PageInfoManager.Add(new PageInfo { Id = 4, Content = new byte[] { 7 } });
            model.FieldPageMappingInfoManager.Add(new FieldPageMappingInfo { PageId = 3, LayoutSetName = "Main", ParallelName = "", FieldName = "Age" });

            // "MAIN" and "age" find the mapping stored as "Main" and "Age", which points to page
            // 3, so page 3's bytes are returned and page 4's are not.
            Assert.Equal(new byte[] { 9, 8 }, model.FieldPageMappingInfoManager.ReadPageContent("MAIN", "", "age"));
            // A field with no mapping gives null, not an exception.
            Assert.Null(model.FieldPageMappingInfoManager.ReadPageContent("Main", "", "Name"));
        }

        [Fact]
        public void CategoriesAreFoundByTypeAndCodeAndAReadOnlyFileRefusesWrites()
        {
            string file = Path.Combine(_dir, "cat.bmix");
            new ManagerFactory(file, false, false, false).CategoryInfoManager.Add(new CategoryInfo { TypeName = "TYesNo", Code = 1, Content = "Yes" });

            var readOnly = new ManagerFactory(file, false, false, true);

            // The type name matches regardless of case, an unknown code gives null, and Add on the
            // read-only factory throws DALException.
            Assert.Equal("Yes", readOnly.CategoryInfoManager.GetItemByCode("tyesno", 1).Content);
            Assert.Null(readOnly.CategoryInfoManager.GetItemByCode("TYesNo", 2));
            Assert.Throws<DALException>(() => readOnly.CategoryInfoManager.Add(new CategoryInfo { TypeName = "TYesNo", Code = 2, Content = "No" }));
        }

        [Fact]
        public void CategoryIsFoundByCodeAfterItsContentWasRead()
        {
            var model = new ManagerFactory(Path.Combine(_dir, "content.bmix"), false, false, false);
            model.CategoryInfoManager.Add(new CategoryInfo { TypeName = "TYesNo", Code = 1, Content = "Yes" });

            // After GetContentByCode has read the entry, GetItemByCode for the same key still
            // returns a record with its code and type name filled in.
            Assert.Equal("Yes", model.CategoryInfoManager.GetContentByCode("TYesNo", 1));
            CategoryInfo item = model.CategoryInfoManager.GetItemByCode("TYesNo", 1);

            Assert.Equal(1, item.Code);
            Assert.Equal("TYesNo", item.TypeName);
        }

        [Fact]
        public void AllChildrenOfAClassificationParentAreReturned()
        {
            var model = new ManagerFactory(Path.Combine(_dir, "classification.bmix"), false, false, false);
            // The children are added out of order and mix letter suffixes with number suffixes.
            foreach (string code in new[] { "12.10", "12.B", "12.2", "12.A" })
                model.ClassificationItemInfoManager.Add(new ClassificationItemInfo { TypeName = "TJob", ParentCode = "12", Code = code, Content = code });

            var children = model.ClassificationItemInfoManager.GetChildrenByParentCode("TJob", "12");

            // The letter codes come first, in an order the test leaves open, then the numeric
            // codes in numeric order, so 12.2 comes before 12.10, which plain string order would
            // reverse.
            Assert.Equal(new[] { "12.A", "12.B" }, children.Take(2).Select(c => c.Code).OrderBy(c => c));
            Assert.Equal(new[] { "12.2", "12.10" }, children.Skip(2).Select(c => c.Code));
        }
    }
}
