using System.Data;
using System;
using System.Xml;
using BoletoDLL.Core.Exceptions;
namespace BoletoDLL
{
	[System.Runtime.InteropServices.ProgIdAttribute("BoletoDLL.retornoCEP")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class retornoCEP
	{
		string strEndereco;
		string strBairro;
		string strCidade;
		string strUF;
		string stridRetorno;
		string strRetorno;

		public retornoCEP()
		{
			strEndereco = "";
			strBairro = "";
			strCidade = "";
			strUF = "";
			stridRetorno = "";
			strRetorno = "";
		}
		public string Logradouro
		{
			get { string val = strEndereco; return val; }
			set { strEndereco = value; }
		}
		public string Bairro
		{
			get { string val = strBairro; return val; }
			set { strBairro = value; }
		}
		public string Cidade
		{
			get { string val = strCidade; return val; }
			set { strCidade = value; }
		}
		public string UF
		{
			get { string val = strUF; return val; }
			set { strUF = value; }
		}
		public string IDRetorno
		{
			get { string val = stridRetorno; return val; }
			set { stridRetorno = value; }
		}
		public string Retorno
		{
			get { string val = strRetorno; return val; }
			set { strRetorno = value; }
		}
		public void Dispose()
		{
			strEndereco = "";
			strBairro = "";
			strCidade = "";
			strUF = "";
			stridRetorno = "";
			strRetorno = "";
		}
	}

	[System.Runtime.InteropServices.ProgIdAttribute("BoletoDLL.CEP")]
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class CEP
	{
		public retornoCEP retCEP = new retornoCEP();
		public bool BuscaCEP(string nCEP)
		{
			string E = string.Empty;
			string B = string.Empty;
			string D = string.Empty;
			string U = string.Empty;
			string idr = string.Empty;
			string ret = string.Empty;


			// Clears the previous lookup first, so fields from an earlier call never survive into
			// this one.
			retCEP.Dispose();

			#region Verifica Validade DLL
			DateTime dtVencimentoDLL = DateTime.Today;
			DateTime dtHoje = DateTime.Today;

			int vDif = DateTime.Compare(dtHoje, dtVencimentoDLL);

			if (vDif > 0)
			{
				Guard.Against<BoletoDLL.Core.Exceptions.ACBrException>(true, "DLL Demonstrativa expirada!");
				return false;
			}
			#endregion

			try
			{
				DataSet vDS = new DataSet();
				// The code is inserted into the query string exactly as passed in, with no format
				// check or escaping.
				string vURL = "http://cep.republicavirtual.com.br/web_cep.php?cep=@cep&formato=xml".Replace("@cep", nCEP);
				XmlReaderSettings vSettings = new XmlReaderSettings();
				// DTDs are refused and no resolver is set, so the downloaded XML cannot pull in
				// external entities or files.
				vSettings.DtdProcessing = DtdProcessing.Prohibit;
				vSettings.XmlResolver = null;
				using (XmlReader vReader = XmlReader.Create(vURL, vSettings))
				{
					vDS.ReadXml(vReader);
				}

				// Only the first row of the first table is read. A missing column or an empty
				// table throws and lands in the catch below. The street is type and name joined by
				// a space, for example "Rua" and "Direita" give "Rua Direita".
				E = vDS.Tables[0].Rows[0]["tipo_logradouro"].ToString() + " " + vDS.Tables[0].Rows[0]["logradouro"].ToString();
				B = vDS.Tables[0].Rows[0]["bairro"].ToString();
				D = vDS.Tables[0].Rows[0]["cidade"].ToString();
				U = vDS.Tables[0].Rows[0]["uf"].ToString();
				idr = vDS.Tables[0].Rows[0]["resultado"].ToString();
				ret = vDS.Tables[0].Rows[0]["resultado_txt"].ToString();
			}
			catch (Exception ex)
			{
				Guard.Against<BoletoDLL.Core.Exceptions.ACBrException>(true, "Erro - BuscaCEP." + "\r\n" + ex.Message + "\r\n" + ex.InnerException);
				// Field values are emptied, but the result code and text read so far are kept.
				retCEP.Dispose();
				retCEP.IDRetorno = idr;
				retCEP.Retorno = ret;
				return false;
			}

			retCEP.Logradouro = E;
			retCEP.Bairro = B;
			retCEP.Cidade = D;
			retCEP.UF = U;
			retCEP.IDRetorno = idr;
			retCEP.Retorno = ret.ToUpper();

			// A result code of "0" means the code was not found. It replaces the message and
			// returns false even though the fields were filled.
			if (idr == "0")
			{
				retCEP.Retorno = "CEP não encontrado";
				return false;
			}

			return true;
		}
	}
}
