/*
 * Bulk-loads a sequence of entities into a SQL Server table named after the entity type. It copies
 * their mapped properties into a DataTable and sends that table with SqlBulkCopy over a connection
 * opened from the executable's configuration. Properties marked as foreign-key associations are
 * left out, and null values are written as DBNull.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Data.SqlClient;
using System.ComponentModel.DataAnnotations;
using System.Windows.Forms;
using System.Data;
using System.Configuration;
using System.Collections.Generic;

namespace SYLERO.CarManager.ServiceHost.Common.Helpers
{
    //引用Nuget包
    //1、System.ComponentModel.DataAnnotations
    /// <summary>
    /// sql辅助类
    /// </summary>
    internal class EFSqlHelper
    {
        /// <summary>
        /// 把实体类集合数据批量插入到数据库
        /// </summary>
        /// <typeparam name="T">实体类类型</typeparam>
        /// <param name="entities">实体类集合</param>
        public void BulkInsertAll<T>(IEnumerable<T> entities)
        {
            var config = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);

            entities = entities.ToArray();
            var conn = new SqlConnection(config.ConnectionStrings.ToString());

            conn.Open();

            var type = typeof(T);
            var bulkCopy = new SqlBulkCopy(conn);//获得批量插入类SqlBulkCopy对象
            bulkCopy.DestinationTableName = type.Name;//告诉它是要把数据插入类名表中，所以类名要跟数据库表名一致
            // With no column mappings set, SqlBulkCopy matches columns by position, so the order
            // of the remaining properties must match the column order of the table.
            var properties = type.GetProperties().Where(PropertyFilter).ToArray();//获取实体类的属性
            var table = new DataTable();//利用DataTable方式批量导入数据
            foreach (var property in properties)
            {
                Type propertyType = property.PropertyType;
                // DataColumn does not accept Nullable<T> types, so a property of type int? becomes
                // an int column whose cells can hold DBNull.
                if (propertyType.IsGenericType && propertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    propertyType = Nullable.GetUnderlyingType(propertyType);
                }

                table.Columns.Add(new DataColumn(property.Name, propertyType));
            }

            foreach (var entity in entities)
            {
                // Each row lists its values in the same property order used for the columns.
                table.Rows.Add(
                    properties.Select(
                        property => GetPropertyValue(property.GetValue(entity, null))).ToArray());
            }

            bulkCopy.WriteToServer(table);//批量写入
            conn.Close();//执行关闭操作
        }

        /// <summary>
        /// 过滤字段
        /// 过滤掉不是数据库中的字段
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        bool PropertyFilter(PropertyInfo p)
        {
            // Keeps a property unless it has an AssociationAttribute with IsForeignKey set to
            // true.
            var attribute = Attribute.GetCustomAttribute(p, typeof(AssociationAttribute)) as AssociationAttribute;
            if (attribute == null) return true;
            if (attribute.IsForeignKey == false) return true;

            return false;
        }

        /// <summary>
        /// 对null特殊处理
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        object GetPropertyValue(object o)
        {
            if (o == null)
                return DBNull.Value;
            return o;
        }
    }
}
