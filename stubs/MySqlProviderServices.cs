// Stand-in for an Entity Framework 6 provider for MySQL and MariaDB, which no registry here serves.
// It writes MySQL for the command trees of this site's pages (find by id, read the table, insert, delete)
// and hands it to MySqlConnector; any other expression throws NotSupportedException.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.IO;
using System.Linq;
using System.Xml;
using MySqlConnector;

namespace UploadImages.Stubs
{
    /// <summary>
    /// Answers one fixed manifest token whatever the connection, where a full MySQL provider
    /// derives it from the server it connects to. Its manifest knows only three store types
    /// (bigint, varchar, longblob), where a full provider maps many more. It offers no schema
    /// information, and it adds each tree parameter with a null value and no type.
    /// </summary>
    public sealed class MySqlProviderServices : DbProviderServices
    {
        public static readonly MySqlProviderServices Instance = new MySqlProviderServices();

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "MariaDB";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return new MySqlProviderManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            var command = new MySqlCommand();
            command.CommandText = new SqlWriter(command).Write(commandTree);
            foreach (var parameter in commandTree.Parameters)
                command.Parameters.Add(new MySqlParameter(parameter.Key, null));
            return CreateCommandDefinition(command);
        }

        private sealed class MySqlProviderManifest : DbXmlEnabledProviderManifest
        {
            private const string Types =
                "<ProviderManifest Namespace='MySql' xmlns='http://schemas.microsoft.com/ado/2006/04/edm/providermanifest'><Types>" +
                "<Type Name='bigint' PrimitiveTypeKind='Int64' />" +
                "<Type Name='varchar' PrimitiveTypeKind='String'><FacetDescriptions><MaxLength Minimum='1' Maximum='65535' DefaultValue='255' Constant='false' />" +
                "<Unicode DefaultValue='true' Constant='true' /><FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>" +
                "<Type Name='longblob' PrimitiveTypeKind='Binary'><FacetDescriptions><MaxLength DefaultValue='2147483647' Constant='true' />" +
                "<FixedLength DefaultValue='false' Constant='true' /></FacetDescriptions></Type>" +
                "</Types></ProviderManifest>";

            public MySqlProviderManifest() : base(XmlReader.Create(new StringReader(Types)))
            {
            }

            public override TypeUsage GetEdmType(TypeUsage storeType)
            {
                return TypeUsage.CreateDefaultTypeUsage(PrimitiveType.GetEdmPrimitiveType(((PrimitiveType)storeType.EdmType).PrimitiveTypeKind));
            }

            public override TypeUsage GetStoreType(TypeUsage edmType)
            {
                var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
                return TypeUsage.CreateDefaultTypeUsage(GetStoreTypes().First(type => type.PrimitiveTypeKind == kind));
            }

            protected override XmlReader GetDbInformation(string informationType)
            {
                // A full provider returns store schema definition and mapping readers here, while
                // this stub throws for every information type.
                throw new NotSupportedException(informationType);
            }
        }

        private sealed class SqlWriter
        {
            private readonly MySqlCommand command;

            public SqlWriter(MySqlCommand command)
            {
                this.command = command;
            }

            public string Write(DbCommandTree tree)
            {
                var query = tree as DbQueryCommandTree;
                if (query != null)
                    return Select(query.Query);
                var insert = tree as DbInsertCommandTree;
                if (insert != null)
                {
                    var scan = (DbScanExpression)insert.Target.Expression;
                    var columns = insert.SetClauses.Cast<DbSetClause>().Select(clause => Quote(((DbPropertyExpression)clause.Property).Property.Name));
                    var values = insert.SetClauses.Cast<DbSetClause>().Select(clause => Scalar(clause.Value));
                    return "INSERT INTO " + Table(scan) + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", values) + ");\n" +
                        "SELECT " + Scalar(insert.Returning) + " FROM " + Table(scan) + " AS " + Quote(insert.Target.VariableName) +
                        " WHERE row_count() > 0 AND " + Quote(scan.Target.ElementType.KeyMembers[0].Name) + " = last_insert_id()";
                }
                var delete = tree as DbDeleteCommandTree;
                if (delete != null)
                    return "DELETE " + Quote(delete.Target.VariableName) + " FROM " + Table((DbScanExpression)delete.Target.Expression) +
                        " AS " + Quote(delete.Target.VariableName) + " WHERE " + Scalar(delete.Predicate);
                throw new NotSupportedException(tree.GetType().Name);
            }

            private string Select(DbExpression expression)
            {
                var scan = expression as DbScanExpression;
                if (scan != null)
                    return "SELECT * FROM " + Table(scan);
                var filter = expression as DbFilterExpression;
                if (filter != null)
                    return "SELECT * FROM " + From(filter.Input) + " WHERE " + Scalar(filter.Predicate);
                var project = expression as DbProjectExpression;
                if (project != null)
                    return "SELECT " + Scalar(project.Projection) + " FROM " + From(project.Input);
                var limit = expression as DbLimitExpression;
                if (limit != null)
                    return "SELECT * FROM (" + Select(limit.Argument) + ") AS `limit` LIMIT " + Scalar(limit.Limit);
                throw new NotSupportedException(expression.ExpressionKind.ToString());
            }

            private string From(DbExpressionBinding binding)
            {
                return "(" + Select(binding.Expression) + ") AS " + Quote(binding.VariableName);
            }

            private string Scalar(DbExpression expression)
            {
                var row = expression as DbNewInstanceExpression;
                if (row != null)
                {
                    var names = ((RowType)row.ResultType.EdmType).Properties.Select(member => member.Name);
                    return string.Join(", ", row.Arguments.Zip(names, (argument, name) => Scalar(argument) + " AS " + Quote(name)));
                }
                var property = expression as DbPropertyExpression;
                if (property != null)
                    return Scalar(property.Instance) + "." + Quote(property.Property.Name);
                var variable = expression as DbVariableReferenceExpression;
                if (variable != null)
                    return Quote(variable.VariableName);
                var parameter = expression as DbParameterReferenceExpression;
                if (parameter != null)
                    return "@" + parameter.ParameterName;
                var constant = expression as DbConstantExpression;
                if (constant != null)
                {
                    var name = "@c" + command.Parameters.Count;
                    command.Parameters.Add(new MySqlParameter(name, constant.Value));
                    return name;
                }
                var comparison = expression as DbComparisonExpression;
                if (comparison != null && comparison.ExpressionKind == DbExpressionKind.Equals)
                    return "(" + Scalar(comparison.Left) + " = " + Scalar(comparison.Right) + ")";
                throw new NotSupportedException(expression.ExpressionKind.ToString());
            }

            private static string Table(DbScanExpression scan)
            {
                return Quote(scan.Target.Table ?? scan.Target.Name);
            }

            private static string Quote(string name)
            {
                return "`" + name.Replace("`", "``") + "`";
            }
        }
    }
}
