using TELTATRO.Data.Core;
using TELTATRO.Data.Core.DapperContrib;
using System;

namespace TELTATRO.Communication.Core.Model
{
    public class MessageBlock : PersistableEntityMinimal
    {
        [ExplicitKey]
        public override Guid _id { get; set; }
        public bool IsArchived { get; set; }
        public string TemplateName { get; set; }
    }
}
