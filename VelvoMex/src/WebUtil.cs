/*
 * Request-reading and Web Forms control helpers bound to the HttpContext passed to the
 * constructor. The string readers for the query string (RQ), the posted form (RF) and
 * Request.Params (RP) pass the raw value through SQLInjectionConvert, which also swaps a null or
 * empty value for the caller's default. The INT16 and INT32 variants parse that string and fall
 * back to the default, -1 unless one is given, when parsing fails. The remaining methods fill
 * Repeater and DropDownList controls from DataSet or DataTable rows and set attributes or inline
 * styles on input controls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;

namespace VelvoMex
{
    public class WebUtil
    {
        private HttpContext _HC;
        /// <summary>
        /// The context is kept for the object's lifetime and every request reader goes through it,
        /// so an instance is tied to the request it was built with.
        /// </summary>
        public WebUtil(HttpContext hc)
        {
            _HC = hc;
        }
        /// <summary>
        ///  지정한 테이블로 리피터에 데이타 바인딩하기(테이블이 없으면 바인딩하지 않음).
        /// </summary>
        public void DataBind_Repeater(Repeater rpt, DataSet data, string tablename)
        {
            // A missing table leaves the repeater as it was instead of throwing.
            if (data.Tables.Count == 0) return;
            if (!data.Tables.Contains(tablename)) return;

            // Binding the whole DataSet with DataMember picks the named table when the set holds
            // several.
            rpt.DataSource = data;
            rpt.DataMember = tablename;
            rpt.DataBind();
        }

        /// <summary>
        /// 드랍다운 리스트에 데이타 바인딩히기(넘겨받은 설정에 따라 복수컬럼의 데이터를 바인딩 할 수 있음)
        /// </summary>
        /// <param name="textColumnName">텍스트로 표현하고자 하는 컬럼명들</param>
        /// <param name="splitChar">컬럼명의 length -1만큼의 분리자 배열</param>
        public void BndDropDownList(DataTable dt, DropDownList htmlSelect, string defaultValue, string defaultText, string valueColumnName, string[] textColumnName, string[] splitChar)
        {
            htmlSelect.Items.Clear();

            // With exactly one row, only that row is added and the default item is skipped, so the
            // single choice is preselected. With zero rows, the list holds just the default item
            // when defaultText is non-empty.
            if (dt.Rows.Count == 1)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // The text comes from TextConect joining several columns; for example, Code
                    // and Name with separator " - " give A01 - Apple.
                    htmlSelect.Items.Add(new ListItem(TextConect(dr, textColumnName, splitChar), dr[valueColumnName].ToString()));
                    TextConect(dr, textColumnName, splitChar);
                }
                return;
            }

            if (defaultText.Length != 0)
            {
                htmlSelect.Items.Add(new ListItem(defaultText, defaultValue));
            }
            foreach (DataRow dr in dt.Rows)
            {
                htmlSelect.Items.Add(new ListItem(TextConect(dr, textColumnName, splitChar), dr[valueColumnName].ToString()));
            }
        }

        /// <summary>
        /// 드랍다운 리스트에 데이타 바인딩하기(컬럼 순번으로 값과 텍스트를 지정)
        /// </summary>
        public void BndDropDownList(DataTable dt, DropDownList htmlSelect, string defaultValue, string defaultText, int valueColumnID, int textColumnID)
        {
            htmlSelect.Items.Clear();

            // Same one-row rule as the name-based overload, but the columns are chosen by
            // zero-based index.
            if (dt.Rows.Count == 1)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    htmlSelect.Items.Add(new ListItem(dr[textColumnID].ToString(), dr[valueColumnID].ToString()));
                }
                return;
            }

            if (defaultText.Length != 0)
            {
                htmlSelect.Items.Add(new ListItem(defaultText, defaultValue));
            }
            foreach (DataRow dr in dt.Rows)
            {
                htmlSelect.Items.Add(new ListItem(dr[textColumnID].ToString(), dr[valueColumnID].ToString()));
            }
        }

        /// <summary>
        /// 드랍 다운리스트에 테이타 바인딩하기
        /// </summary>
        public void BndDropDownList(DataTable dt, DropDownList htmlSelect, string defaultValue, string defaultText, string valueColumnName, string textColumnName)
        {
            BndDropDownList(dt, htmlSelect, defaultValue, defaultText, valueColumnName, textColumnName, false);
        }

        public void BndDropDownList(DataTable dt, DropDownList htmlSelect, string defaultValue, string defaultText, string valueColumnName, string textColumnName, bool includeValue)
        {
            htmlSelect.Items.Clear();

            if (dt.Rows.Count == 1)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // includeValue shows the value before the text, so value 3 and text Red become
                    // "3 : Red"; the default item gets the same format.
                    if (includeValue)
                    {
                        htmlSelect.Items.Add(new ListItem((dr[valueColumnName].ToString() + " : " + dr[textColumnName].ToString()), dr[valueColumnName].ToString()));
                    }
                    else
                    {
                        htmlSelect.Items.Add(new ListItem(dr[textColumnName].ToString(), dr[valueColumnName].ToString()));
                    }
                }
                return;
            }

            if (defaultText.Length != 0)
            {
                if (includeValue)
                {
                    htmlSelect.Items.Add(new ListItem((defaultValue + " : " + defaultText), defaultValue));
                }
                else
                {
                    htmlSelect.Items.Add(new ListItem(defaultText, defaultValue));
                }
            }
            foreach (DataRow dr in dt.Rows)
            {
                if (includeValue)
                {
                    htmlSelect.Items.Add(new ListItem((dr[valueColumnName].ToString() + " : " + dr[textColumnName].ToString()), dr[valueColumnName].ToString()));
                }
                else
                {
                    htmlSelect.Items.Add(new ListItem(dr[textColumnName].ToString(), dr[valueColumnName].ToString()));
                }
            }
        }
        /// <summary>
        /// Each column value is followed by splitChar[idx] until idx reaches splitChar.Length, so
        /// splitChar needs at least one entry fewer than the columns. Three columns with separators
        /// {"-", "/"} give a-b/c. Equal lengths add a trailing separator, and fewer separators make
        /// a later splitChar[idx] go out of range.
        /// </summary>
        public string TextConect(DataRow Dr, int[] columnID, string[] splitChar)
        {
            string rtnValue = "";

            int idx = 0; //분리자 idx
            foreach (int colid in columnID)
            {
                if (idx == splitChar.Length)
                {
                    rtnValue += Dr[colid].ToString();
                }
                else
                {
                    rtnValue += Dr[colid].ToString() + splitChar[idx].ToString();
                }

                idx++;
            }
            return rtnValue;
        }
        /// <summary>
        /// Name-based twin of the index overload, with the same separator rule.
        /// </summary>
        public string TextConect(DataRow Dr, string[] columnName, string[] splitChar)
        {
            string rtnValue = "";

            int idx = 0; //분리자 idx
            foreach (string colname in columnName)
            {
                if (idx == splitChar.Length)
                {
                    rtnValue += Dr[colname].ToString();
                }
                else
                {
                    rtnValue += Dr[colname].ToString() + splitChar[idx].ToString();
                }

                idx++;
            }
            return rtnValue;
        }
        /// <summary>
        /// 드랍다운리스트에 오름차순으로 data를 쓴다.(ex 1,2,3,4...100)
        /// </summary>
        public void SetDropDownLisdLoopValue(DropDownList ctl, int start_i, int end_i)
        {
            SetDropDownLisdLoopValue(ctl, start_i, end_i, 1);
        }
        public void SetDropDownLisdLoopValue(DropDownList ctl, int start_i, int end_i, int step_i)
        {
            // A zero step would never advance i, so it is rejected. With start 1, end 10 and step
            // 3, the items are 1, 4, 7 and 10.
            if (step_i == 0)
            {
                throw new ArgumentException("step_i는 0일수 없습니다.");
            }

            ctl.Items.Clear();
            for (int i = start_i; i <= end_i; i += step_i)
            {
                ctl.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }
        }

        public void SetOnKeypress_KNC(TextBox ctl)
        {
            // The page must define a JavaScript function named KNC for the handler to run; the
            // same attribute is set on each control type below.
            ctl.Attributes.Add("onkeypress", "javascript:KNC();");
        }
        public void SetOnKeypress_KNC(CheckBox ctl)
        {
            ctl.Attributes.Add("onkeypress", "javascript:KNC();");
        }
        public void SetOnKeypress_KNC(DropDownList ctl)
        {
            ctl.Attributes.Add("onkeypress", "javascript:KNC();");
        }
        public void SetOnKeypress_KNC(FileUpload ctl)
        {
            ctl.Attributes.Add("onkeypress", "javascript:KNC();");
        }
        public void SetInputReadOnly(TextBox input)
        {
            SetInputReadOnly(input, "#dedede", true, true);
        }
        public void SetInputReadOnly(TextBox input, string backgroundcolor)
        {
            SetInputReadOnly(input, backgroundcolor, true, true);
        }
        public void SetInputReadOnly(TextBox input, string backgroundcolor, bool isreadonly)
        {
            SetInputReadOnly(input, backgroundcolor, isreadonly, true);
        }
        public void SetInputReadOnly(TextBox input, string backgroundcolor, bool isreadonly,bool isbordernone)
        {
            // 초기화
            input.Style.Clear();

            // 읽기 전용여부
            if (isreadonly)
            {
                // Style.Clear above drops any inline styles set earlier, so only the background
                // and border chosen here remain. Read-only is set as an HTML attribute, so the
                // browser blocks typing while the TextBox ReadOnly property itself is left
                // unchanged.
                input.Attributes.Add("readonly", "true");
            }
            else
            {
                input.Attributes.Remove("readonly");
            }

            // 배경 컬러
            if (backgroundcolor.Length != 0)
            {
                // An empty color skips the background, leaving the field with no background style
                // after the Clear.
                input.Style.Add("background-color", backgroundcolor);
            }


            if (isbordernone)
            {
                input.Style.Add("border", "0px solid #90959A;");
            }
        }


        /// <summary>
        /// SQLInjection 컨버팅
        /// </summary>
        public string SQLInjectionConvert(string str)
        {
            return SQLInjectionConvert(str, "");
        }

        public string SQLInjectionConvert(string str, string defaultValue)
        {
            // Dash pairs and semicolons are removed before single quotes are doubled, so
            // O'Brien;-- becomes O''Brien. Null or empty input returns defaultValue as given.
            if (str != null && str != "")
            {
                return str.Replace("--", "").Replace(";", "").Replace("'", "''");
            }
            return defaultValue;
        }
        /// <summary>
        /// QueryString 가져오기
        /// </summary>
        public string RQ(string key)
        {
            return RQ(key, "");
        }

        public string RQ(string key, string defaultValue)
        {
            // A missing key gives null, which SQLInjectionConvert turns into defaultValue.
            return SQLInjectionConvert(_HC.Request.QueryString[key], defaultValue);
        }

        public short RQ_INT16(string key)
        {
            return RQ_INT16(key, -1);
        }

        public short RQ_INT16(string key, short defaultValue)
        {
            try
            {
                // The default is passed as text, so a missing key parses back to it. Text that is
                // not a number or falls outside -32768..32767, such as 70000, makes Convert throw,
                // and the catch returns defaultValue.
                return Convert.ToInt16(RQ(key, defaultValue.ToString()));
            }
            catch
            {
                return defaultValue;
            }
        }

        public int RQ_INT32(string key)
        {
            return RQ_INT32(key, -1);
        }

        public int RQ_INT32(string key, int defaultValue)
        {
            try
            {
                // Same fallback as RQ_INT16, with the Int32 range.
                return Convert.ToInt32(RQ(key, defaultValue.ToString()));
            }
            catch
            {
                return defaultValue;
            }
        }


        /// <summary>
        /// Form Post 방식으로 가져오기
        /// </summary>
        public string RF(string key)
        {
            return RF(key, "");
        }

        public string RF(string key, string defaultValue)
        {
            return SQLInjectionConvert(_HC.Request.Form[key], defaultValue);
        }

        public short RF_INT16(string key)
        {
            return RF_INT16(key, -1);
        }

        public short RF_INT16(string key, short defaultValue)
        {
            try
            {
                // Form values follow the same parse-or-default path as the query-string readers.
                return Convert.ToInt16(RF(key, defaultValue.ToString()));
            }
            catch
            {
                return defaultValue;
            }
        }

        public int RF_INT32(string key)
        {
            return RF_INT32(key, -1);
        }

        public int RF_INT32(string key, int defaultValue)
        {
            try
            {
                return Convert.ToInt32(RF(key, defaultValue.ToString()));
            }
            catch
            {
                return defaultValue;
            }
        }


        /// <summary>
        /// QueryString 또는 form입력값과 상관없이 값가져오기
        /// </summary>
        public string RP(string key)
        {
            // Looks the key up across the query string, form, cookies and server variables; a
            // missing key returns an empty string.
            return SQLInjectionConvert(_HC.Request.Params[key]);
        }
        /// <summary>
        /// 쿠키값 가져오기
        /// </summary>
        public string GetCookies(string key, string defaultValue)
        {
            // Cookie values are returned as sent, without the SQLInjectionConvert step the other
            // readers apply.
            if (_HC.Request.Cookies[key] == null)
            {
                return defaultValue;
            }
            else
            {
                return _HC.Request.Cookies[key].Value;
            }
        }

        public string IsView(bool isview)
        {
            // Returns a check mark for true and an empty string for false.
            return isview ? "√" : "";
        }

        public string YmdToComma(string ymd, string split)
        {
            // Only an eight-character value is split as 4-2-2: 12345678 with "." gives 1234.56.78.
            // Any other length comes back unchanged.
            if (ymd.Length == 8)
            {
                return String.Format("{1}{0}{2}{0}{3}", split, ymd.Substring(0, 4), ymd.Substring(4, 2), ymd.Substring(6, 2));
            }
            else
            {
                return ymd;
            }

        }
    }
}
