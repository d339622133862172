// Stand-in for the FangPage host framework (FangPage.MVC): reads the current request, sends files.
using System;
using System.IO;
using System.Web;

namespace FangPage.MVC
{
    public class FPRequest
    {
        public static HttpFileCollection Files
        {
            get { return HttpContext.Current.Request.Files; }
        }

        /// <summary>
        /// The query or form value of that name, "" when there is none.
        /// </summary>
        public static string GetString(string name)
        {
            HttpRequest request = HttpContext.Current.Request;
            return request.QueryString[name] ?? request.Form[name] ?? "";
        }

        public static int GetInt(string name)
        {
            int value;
            return int.TryParse(GetString(name), out value) ? value : 0;
        }

        /// <summary>
        /// A new model filled from the query and form values of its property names.
        /// </summary>
        public static T GetModel<T>() where T : new()
        {
            T model = new T();
            foreach (var p in typeof(T).GetProperties())
            {
                Set(model, p, GetString(p.Name));
            }
            return model;
        }

        /// <summary>
        /// The model with the posted form fields of its property names written onto it.
        /// </summary>
        public static T GetModel<T>(T model)
        {
            foreach (var p in typeof(T).GetProperties())
            {
                Set(model, p, HttpContext.Current.Request.Form[p.Name]);
            }
            return model;
        }

        private static void Set(object model, System.Reflection.PropertyInfo p, string value)
        {
            if (value == null || !p.CanWrite || (value == "" && p.PropertyType != typeof(string)))
            {
                return;
            }
            try
            {
                p.SetValue(model, Convert.ChangeType(value, p.PropertyType), null);
            }
            catch (FormatException)
            {
            }
        }
    }

    public class FPResponse
    {
        /// <summary>
        /// Sends the file as a download named name, with the file's extension, and ends the response.
        /// </summary>
        public static void WriteDown(string filepath, string name)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "application/octet-stream";
            response.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlPathEncode(name + Path.GetExtension(filepath)));
            response.WriteFile(filepath);
            response.End();
        }
    }
}
