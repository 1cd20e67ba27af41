var config={
  "devHost": "http://127.0.0.1:51118/",
  "LoginStoreId": 1
}