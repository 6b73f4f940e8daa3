/*
 * EditPersonName trims both parts and puts a non-blank department in ASCII brackets before the
 * name, replacing full-width ones; a blank department is dropped.
 */
using Xunit;

namespace lorrevia.com.BCL.DB.Tests
{
    public class CostPersonTests
    {
        [Fact]
        public void EditPersonNameBracketsTheDepartmentOnce()
        {
            Assert.Equal("(営業部)山田", CostPerson.EditPersonName(" 営業部 ", " 山田 "));
            Assert.Equal("(営業部)山田", CostPerson.EditPersonName("（営業部）", "山田"));
            Assert.Equal("山田", CostPerson.EditPersonName("  ", "山田 "));
        }
    }
}
